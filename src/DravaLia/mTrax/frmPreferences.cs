using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinToolTip;
using DravaLia.Common;
using DravaLia.Win;
using DravaLia.Common.Logging;

namespace DravaLia.mTrax
{
	public class frmPreferences : Form
	{
		public frmPreferences()
		{
		}

		/// <summary>
		/// This container holds non-visual components such as the tooltip manager, which are not in
		/// the Controls collection.
		/// </summary>
		private IContainer components;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption1;
		private UltraGroupBox grpOption1;
		private UltraTabControl tabPreferences;
		/// <summary>
		/// Controls placed on the shared page appear on every tab, not just one.
		/// </summary>
		private UltraTabSharedControlsPage tabSharedControlsPage;
		private UltraTabPageControl tabPage1;
		private UltraTabPageControl tabPage2;
		private UltraButton btnOK;
		private UltraButton btnCancel;
		private UltraButton btnApply;
		private UltraGroupBox grpOption2;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption2;
		private UltraGroupBox grpOption3;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption3;
		private UltraTabPageControl tabPage3;
		private UltraGroupBox grpOption4;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption4;
		private UltraGroupBox grpOption5;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption5;
		private UltraGroupBox grpOption6;
		private UltraGroupBox grpOption7;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption6;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cboOption1;
		private UltraGroupBox grpOption8;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption7;
		private UltraGroupBox grpOption9;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption8;
		private UltraGroupBox grpOption10;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption9;
		private UltraGroupBox grpOption11;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor cboOption2;
		private UltraToolTipManager toolTipManager;
		private UltraGroupBox grpOption12;
		private Infragistics.Win.UltraWinEditors.UltraOptionSet optOption10;

		/// <summary>
		/// Load runs once, before the form is first shown, so values set here are visible from the
		/// start.
		/// </summary>
		private void frmPreferences_Load(object b, EventArgs c)
		{
		}

		private void btnOK_Click(object b, EventArgs c)
		{
		}

		private void btnCancel_Click(object b, EventArgs c)
		{
		}

		private void btnApply_Click(object b, EventArgs c)
		{
		}

		private void OnOptionChanged(object b, EventArgs c)
		{
		}

		private UltraToolTipInfo CreateToolTip(Control b, string c)
		{
		    return null;
		}

		private void SetModified(bool b)
		{
		}

		private void SetToolTip(Control b, string c, string e)
		{
		}

		private void LoadSettings()
		{
		}

		/// <summary>
		/// Infragistics raises this for UI elements inside its controls, not for whole controls.
		/// </summary>
		private void OnMouseEnterElement(object b, UIElementEventArgs c)
		{
		}

		/// <summary>
		/// F1 raises this event on the focused control. Setting Handled stops the request from
		/// going up to parent controls.
		/// </summary>
		private void OnHelpRequested(object b, HelpEventArgs c)
		{
		}

	    /// <summary>
	    /// When disposing is true, the call came from Dispose() and managed components may be
	    /// released. When it is false, the call came from the finalizer.
	    /// </summary>
	    protected override void Dispose(bool disposing)
	    {
	    }

	    private void InitializeComponent()
	    {
	    }
	}
}
