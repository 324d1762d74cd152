/*
 * A tabbed preferences dialog built in code, where each setting is an option set or combo inside a
 * titled group box and any change in them enables Apply. When the form loads, LoadSettings fills
 * the controls from the user settings, the library data store and the static SearchNode and
 * TimeStretchProfileManager values. Apply writes them back to the same places and disables itself
 * again, and OK applies only when something is unsaved. Help (F1) shows the tooltip of the group
 * that holds the focused control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolTip;
using DravaLia.Common;
using DravaLia.Win;
using DravaLia.Common.Logging;
using DravaLia.mTraxAudio;
using FileSearch;
using Infragistics.Win.UltraWinEditors;
using SpinControls;
using Startup;

namespace DravaLia.mTrax
{
	public class frmPreferences : Form
	{
		public frmPreferences()
		{
			InitializeComponent();
		}

		private IContainer components;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOverwriteFiles;
		private UltraGroupBox grpOverwriteFiles;
		private UltraTabControl tabPreferences;
		private UltraTabSharedControlsPage tabSharedControlsPage;
		private UltraTabPageControl tabPage1;
		private UltraTabPageControl tabPage2;
		private UltraButton btnOK;
		private UltraButton btnCancel;
		private UltraButton btnApply;
		private UltraGroupBox grpCulture;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optTimeStretchProfile;
		private UltraGroupBox grpBackupsKept;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optIncludeHidden;
		private UltraTabPageControl tabPage3;
		private UltraGroupBox grpTimeStretchProfile;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optSearchDepth;
		private UltraGroupBox grpIncludeHidden;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption5;
		private UltraGroupBox grpSearchDepth;
		private UltraGroupBox grpOption7;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption6;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cboCulture;
		private UltraGroupBox grpOption8;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption7;
		private UltraGroupBox grpOption9;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption8;
		private UltraGroupBox grpOption10;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption9;
		private UltraGroupBox grpOption11;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cboBackupsKept;
		private UltraToolTipManager toolTipManager;
		private UltraGroupBox grpOption12;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption10;

		private void frmPreferences_Load(object sender, EventArgs e)
		{
		    LoadSettings();
		}

		/// <summary>
		/// Apply is enabled only while there are unsaved changes, so OK saves only when needed and
		/// then closes with OK as the result.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
		    if (btnApply.Enabled)
		    {
		    	btnApply_Click(sender, e);
		    }
		    DialogResult = DialogResult.OK;
		    Close();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
		    DialogResult = DialogResult.Cancel;
		    Close();
		}

		/// <summary>
		/// Writes to three stores: the user settings file, the static search and time-stretch
		/// values the running program uses now, and the data store's settings, which
		/// InitializeServices reads back at the next start. Option index 0 is "Yes", so it sets
		/// true; the backups combo holds "1" to "10", so index 0 stores 1.
		/// </summary>
		private void btnApply_Click(object sender, EventArgs e)
		{
		    Properties.Settings.Default.OverwriteFiles = optOverwriteFiles.CheckedIndex == 0;
		    Properties.Settings.Default.CurrentCulture = (string)cboCulture.SelectedItem;
		    Properties.Settings.Default.Save();
		    string profile = (string)optTimeStretchProfile.SelectedItem;
		    TimeStretchProfileManager.CurrentProfile = TimeStretchProfileManager.TimeStretchProfiles[profile];
		    SearchNode.IncludeHidden = optIncludeHidden.CheckedIndex == 0;
		    SearchNode.MaxDepth = int.Parse((string)optSearchDepth.SelectedItem);
		    AppStartup.DataStore.Settings.MaxBackupFiles = cboBackupsKept.SelectedIndex + 1;
		    AppStartup.DataStore.Settings.TimeStretchProfile = profile;
		    AppStartup.DataStore.Settings.IncludeHidden = SearchNode.IncludeHidden;
		    AppStartup.DataStore.Settings.SearchDepth = SearchNode.MaxDepth;
		    AppStartup.DataStore.Update();
		    SetModified(false);
		}

		private void OnOptionChanged(object sender, EventArgs e)
		{
		    SetModified(true);
		}

		private UltraToolTipInfo CreateToolTip(Control control, string text)
		{
		    UltraToolTipInfo info = new UltraToolTipInfo();
		    info.ToolTipTitle = control.Text;
		    info.ToolTipText = text;
		    return info;
		}

		private void SetModified(bool modified)
		{
		    btnApply.Enabled = modified;
		}

		private void SetToolTip(Control control, string title, string text)
		{
		    UltraToolTipInfo info = CreateToolTip(control, text);
		    info.ToolTipTitle = title;
		    toolTipManager.SetUltraToolTip(control, info);
		}

		/// <summary>
		/// The saved backup count is clamped into 1..10 before it becomes an index, so 15 selects
		/// "10" (index 9) and 0 selects "1" (index 0).
		/// </summary>
		private void LoadSettings()
		{
		    optOverwriteFiles.CheckedIndex = Properties.Settings.Default.OverwriteFiles ? 0 : 1;
		    cboCulture.SelectedItem = Properties.Settings.Default.CurrentCulture;
		    cboBackupsKept.SelectedIndex = SpinButtonHelper.Clamp(AppStartup.DataStore.Settings.MaxBackupFiles, 1, 10) - 1;
		    optTimeStretchProfile.SelectedItem = TimeStretchProfileManager.CurrentProfile.Name;
		    optIncludeHidden.CheckedIndex = SearchNode.IncludeHidden ? 0 : 1;
		    optSearchDepth.SelectedItem = SearchNode.MaxDepth.ToString();
		    // The assignments above can raise the change events that enable Apply, so Apply is
		    // turned off again once loading is done.
		    SetModified(false);
		}

		private void OnMouseEnterElement(object sender, UIElementEventArgs e)
		{
		    toolTipManager.ShowToolTip((Control)sender);
		}

		/// <summary>
		/// Walks up from the focused control to the nearest group box; if there is none, the form's
		/// own tooltip is asked for. The event is marked handled so it goes no further up.
		/// </summary>
		private void OnHelpRequested(object sender, HelpEventArgs e)
		{
		    // The option controls' tooltips are on their group boxes.
		    Control control = ActiveControl;
		    while (control != null && !(control is UltraGroupBox))
		    {
		    	control = control.Parent;
		    }
		    toolTipManager.ShowToolTip(control ?? this);
		    e.Handled = true;
		}

	    protected override void Dispose(bool disposing)
	    {
	        if (disposing && components != null)
	        {
	        	components.Dispose();
	        }
	        base.Dispose(disposing);
	    }


		/// <summary>
		/// Every option set gets the same place inside its group and reports its changes to
		/// OnOptionChanged.
		/// </summary>
		private UltraOptionSet NewOptions(string name, params string[] items)
		{
			UltraOptionSet options = new UltraOptionSet();
			options.Name = name;
			options.Items.AddRange(items);
			options.SetBounds(12, 20, 180, 60);
			options.ValueChanged += new EventHandler(OnOptionChanged);
			return options;
		}

		private UltraComboEditor NewCombo(string name, params string[] items)
		{
			UltraComboEditor combo = new UltraComboEditor();
			combo.Name = name;
			combo.Items.AddRange(items);
			combo.SetBounds(12, 24, 180, 24);
			combo.SelectedIndexChanged += new EventHandler(OnOptionChanged);
			return combo;
		}

		/// <summary>
		/// Groups stack by row, 92 pixels apart and 86 high, leaving a 6 pixel gap: row 0 sits at y
		/// 8, row 1 at 100 and row 2 at 192.
		/// </summary>
		private UltraGroupBox NewGroup(string name, string text, Control option, int row)
		{
			UltraGroupBox group = new UltraGroupBox();
			group.Name = name;
			group.Text = text;
			group.SetBounds(8, 8 + row * 92, 420, 86);
			group.Controls.Add(option);
			group.MouseEnterElement += new UIElementEventHandler(OnMouseEnterElement);
			return group;
		}

	    /// <summary>
	    /// Builds three tab pages, each numbering its group rows from 0. The time-stretch options
	    /// are read from TimeStretchProfileManager.TimeStretchProfiles when the form is built, so
	    /// the manager must be initialised first, as InitializeServices does at start-up. Both
	    /// combos step through their items with SpinButtonHelper.OnSpinClick, and components owns
	    /// the tooltip manager so that Dispose releases it.
	    /// </summary>
	    private void InitializeComponent()
	    {
	        components = new Container();
	        toolTipManager = new UltraToolTipManager(components);
	        tabPreferences = new UltraTabControl();
	        tabPage1 = new UltraTabPageControl();
	        tabPage2 = new UltraTabPageControl();
	        tabPage3 = new UltraTabPageControl();
	        tabSharedControlsPage = new UltraTabSharedControlsPage();
	        btnOK = new UltraButton();
	        btnCancel = new UltraButton();
	        btnApply = new UltraButton();
	        optOverwriteFiles = NewOptions("optOverwriteFiles", "Yes", "No");
	        cboCulture = NewCombo("cboCulture", "", "en-US", "en-GB", "de-DE", "fr-FR", "es-ES", "it-IT", "nl-NL");
	        cboBackupsKept = NewCombo("cboBackupsKept", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10");
	        optTimeStretchProfile = NewOptions("optTimeStretchProfile", new List<string>(TimeStretchProfileManager.TimeStretchProfiles.Keys).ToArray());
	        optIncludeHidden = NewOptions("optIncludeHidden", "Yes", "No");
	        optSearchDepth = NewOptions("optSearchDepth", "5", "10", "20");
	        grpOverwriteFiles = NewGroup("grpOverwriteFiles", "Overwrite files", optOverwriteFiles, 0);
	        grpCulture = NewGroup("grpCulture", "Culture", cboCulture, 1);
	        grpBackupsKept = NewGroup("grpBackupsKept", "Backups kept", cboBackupsKept, 2);
	        grpTimeStretchProfile = NewGroup("grpTimeStretchProfile", "Time-stretch profile", optTimeStretchProfile, 0);
	        grpIncludeHidden = NewGroup("grpIncludeHidden", "Include hidden folders", optIncludeHidden, 0);
	        grpSearchDepth = NewGroup("grpSearchDepth", "Search depth", optSearchDepth, 1);
	        SuspendLayout();

	        tabPage1.Text = "General";
	        tabPage1.Controls.AddRange(new Control[] { grpOverwriteFiles, grpCulture, grpBackupsKept });
	        tabPage2.Text = "Playback";
	        tabPage2.Controls.Add(grpTimeStretchProfile);
	        tabPage3.Text = "Library search";
	        tabPage3.Controls.AddRange(new Control[] { grpIncludeHidden, grpSearchDepth });
	        tabPreferences.Name = "tabPreferences";
	        tabPreferences.Dock = DockStyle.Fill;
	        tabPreferences.TabPages.AddRange(new TabPage[] { tabPage1, tabPage2, tabPage3 });

	        btnOK.Name = "btnOK";
	        btnOK.Text = "OK";
	        btnOK.SetBounds(180, 8, 80, 26);
	        btnOK.Click += new EventHandler(btnOK_Click);
	        btnCancel.Name = "btnCancel";
	        btnCancel.Text = "Cancel";
	        btnCancel.SetBounds(268, 8, 80, 26);
	        btnCancel.Click += new EventHandler(btnCancel_Click);
	        btnApply.Name = "btnApply";
	        btnApply.Text = "Apply";
	        btnApply.SetBounds(356, 8, 80, 26);
	        btnApply.Click += new EventHandler(btnApply_Click);
	        tabSharedControlsPage.Dock = DockStyle.Bottom;
	        tabSharedControlsPage.Height = 42;
	        tabSharedControlsPage.Controls.AddRange(new Control[] { btnOK, btnCancel, btnApply });

	        SetToolTip(grpOverwriteFiles, "Overwrite files", "Whether tags edited in a track list are written back to their files.");
	        SetToolTip(grpCulture, "Culture", "The language and formats used from the next start on; empty is the system's.");
	        SetToolTip(grpBackupsKept, "Backups kept", "How many backups of the library the program keeps.");
	        SetToolTip(grpTimeStretchProfile, "Time-stretch profile", "The tempo settings the player's next track uses.");
	        SetToolTip(grpIncludeHidden, "Include hidden folders", "Whether the library folder search looks into hidden folders.");
	        SetToolTip(grpSearchDepth, "Search depth", "How many folders deep the library folder search goes.");
	        cboCulture.SpinButtonClick += new SpinButtonClickEventHandler(SpinButtonHelper.OnSpinClick);
	        cboBackupsKept.SpinButtonClick += new SpinButtonClickEventHandler(SpinButtonHelper.OnSpinClick);

	        Controls.Add(tabPreferences);
	        Controls.Add(tabSharedControlsPage);
	        AcceptButton = btnOK;
	        CancelButton = btnCancel;
	        ClientSize = new System.Drawing.Size(448, 360);
	        FormBorderStyle = FormBorderStyle.FixedDialog;
	        Name = "frmPreferences";
	        Text = "Preferences";
	        StartPosition = FormStartPosition.CenterParent;
	        Load += new EventHandler(frmPreferences_Load);
	        HelpRequested += new HelpEventHandler(OnHelpRequested);
	        ResumeLayout(false);
	    }
	}
}
