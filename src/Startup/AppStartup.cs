/*
 * Starts the program: it checks the license, lets only one instance run, and shows a splash while
 * it opens the log, the library data store and the main window, then runs that window. Before the
 * main window is built, settings from the data store and the user settings are pushed into the
 * search and time-stretch statics and the thread culture. When the window closes, the library is
 * saved, backed up and trimmed to the kept number of backups. An exception during any of this is
 * logged and shown.
 */
using System.Windows.Forms;
using LicenseGuard;
using eXtXHrFnN01USocvOr;
using System.Drawing;
using DravaLia.Common;
using DravaLia.Common.Logging;
using DravaLia.Helper;
using DravaLia.Helper.Win;
using DravaLia.Win;
using DravaLia.mTrax;
using DravaLia.mTrax.Data;
using DravaLia.mTraxAudio;
using FileSearch;

using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;

namespace Startup
{
	[LicenseProvider(typeof(GuardLicenseProvider))]
	internal static class AppStartup
	{
	    public static bool IsRegistered()
	    {
	        return true;
	    }

	    public static bool IsOffline()
	    {
	        return true;
	    }

	    public static void SetOfflineMode(bool offline)
	    {
	    }

	    public static void ShowMessage(string message)
	    {
	    }

	    internal static ProductInfo ProductInfo;

	    internal static void ResetState()
	    {
	    }

	    internal static int RetryCount = 3;

	    internal static string RetryMessage = string.Format("Please try again or contact your system administrator or your IT department for assistance.", RetryCount.ToString());

	    internal static float ThresholdSeconds = 5;

	    internal static int BackupLimit = 5;

	    internal static string[] StartupMessages = {
	        "eScan",
	        "eFind",
	        "eFlash",
	        "eAccess"
	    };

	    internal static string WindowTitle;

	    internal static string ConfigPath;

	    internal static string AppLabel;

	    internal static string VersionText;

	    internal static string ExportFolder;

	    internal static string ImportFolder;

	    internal static string BackupFolder;

	    internal static string TempFolder;

	    internal static string SupportFolder;

	    internal static string LanguageCode;

	    internal static string ProfileName;

	    internal static string ServerUrl;

	    internal static string UserName;

	    internal static string ApiKey;

	    internal static string LicenseKey;

	    internal static mTraxData DataStore;

	    internal static Logger Log;

	    internal static AppUsageMode UsageMode = AppUsageMode.Undefined;

	    /// <summary>
	    /// The shared data folder for all users; both the log and the library data store live here.
	    /// </summary>
	    internal static string CommonDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\mTrax\";

	    internal static int SessionMinutes = 15;

	    internal static bool AutoSave = true;

	    internal static bool IsDemoMode = false;

	    internal static string GetVersionInfo()
	    {
	        return "";
	    }

	    private static void Prepare()
	    {
	    }

	    internal static string ResolveText(string text)
	    {
	        return "";
	    }

	    internal static bool IsEnabled()
	    {
	        return true;
	    }

	    internal static bool HasUpdates()
	    {
	        return true;
	    }

	    /// <summary>
	    /// Order matters: the log comes first so later failures can be written to it, and the data
	    /// store must load before its settings are read. The culture is set on the current thread
	    /// before frmMain is created so the window uses it. An empty setting leaves the system
	    /// culture in place, and an unknown name makes CultureInfo throw, which Main catches and
	    /// shows.
	    /// </summary>
	    internal static void InitializeServices()
	    {
	        SplashScreen.SetStatus("Opening the log...");
	        Log = new Logger(CommonDataFolder);
	        Log.Write("Trace", "Start Application");
	        ProductInfo = new ProductInfo(Assembly.GetExecutingAssembly());
	        SplashScreen.SetStatus("Loading the library...");
	        DataStore = new mTraxData(CommonDataFolder);
	        TimeStretchProfileManager.Initialize(DataStore.Settings.TimeStretchProfile);
	        SearchNode.IncludeHidden = DataStore.Settings.IncludeHidden;
	        SearchNode.MaxDepth = DataStore.Settings.SearchDepth;
	        if (DravaLia.mTrax.Properties.Settings.Default.CurrentCulture != "")
	        {
	            CultureInfo culture = new CultureInfo(DravaLia.mTrax.Properties.Settings.Default.CurrentCulture);
	            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
	            System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
	        }
	        WindowTitle = "mTrax " + ProductInfo.AssemblyVersion;
	        SplashScreen.SetStatus("Opening the main window...");
	        MainForm = new frmMain();
	    }

#region EntryPoint

		/// <summary>
		/// Created by InitializeServices and used as the owner of the trial warning.
		/// </summary>
		internal static frmMain MainForm;
		internal static DialogResult LastDialogResult = DialogResult.None;
		internal static string PendingMessage = string.Empty;
		internal static string PendingTitle = string.Empty;
		internal static string StartupFolder = Application.StartupPath + @"\eMediaLibrary";
		internal static int WarningThreshold = 150;
		internal static int IdleTimeoutSeconds = 30;

		[STAThread]
		private static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// Uses the license provider named on this class and throws when validation fails; it
			// runs outside the try below, so that error is not handled there.
			LicenseManager.Validate(typeof(AppStartup));

			// The instance check is keyed on this assembly and the pipe name; a second copy only
			// reports itself and calls RaiseOtherProcess.
			using (SingleProgramInstance spi = new SingleProgramInstance(Assembly.GetExecutingAssembly(), "mTrax_SingleInstance_PipeServer"))
			{
				if (spi.IsSingleInstance)
				{
					try
					{
					    ShowSplash();

						SplashScreen.SetStatus("Preparing...");

						InitializeServices();

						TrialSettings trialSettings = new TrialSettings(ProductInfo.AssemblyVersion.ToString());
						trialSettings.SetVisible(false);

				        if (!Licensing.IsLicensed || Licensing.LimitUsage)
						{
							Log.Write("Warning", "Trial Products are not recommended for use in a production setting.");
							Timer timer = new Timer();
							// Eight hours is 28,800,000 ms, which fits the int interval. Ticks
							// arrive through the message loop that Application.Run starts, so the
							// warning repeats every eight hours while the window is open.
							timer.Interval = (int)TimeSpan.FromHours(8).TotalMilliseconds;
							timer.Start();
							timer.Tick += new EventHandler(OnTrialTimerTick);
						}

						MainForm.Text = WindowTitle;
				        Application.Run(MainForm);
				        // These steps run only after the main window closes; PurgeBackups gets the
				        // count set under Backups kept in preferences.
				        DataStore.Update();
				        DataStore.Backup.CreateBackup(false);
				        DataStore.Backup.PurgeBackups(DataStore.Settings.MaxBackupFiles);
				        Log.Write("Trace", "End Application");
						Log.Dispose();
				    }
					catch (Exception ex)
					{
						// The splash is closed first so it does not stay over the error box; Log
						// is still null if the failure happened before it was created.
						SplashScreen.Close();
						if (Log != null)
						{
							Log.WriteError(ex);
						}

						MessageBox.Show(ex.ToString(), @"Application Error", MessageBoxButtons.OK);
					}
				}
				else
				{
				    MessageBox.Show(@"Another instance of mTrax is already running.", @"Duplicate instance of mTrax");
				    spi.RaiseOtherProcess();
				}
			}
		}

		private static void OnTrialTimerTick(object sender, EventArgs e)
		{
			MessageBox.Show(MainForm, "Trial Products are not recommended for use in a production setting.", WindowTitle);
		}

		private static void ApplyColor(Color color)
		{
		}

		private static void ShowSplash()
		{
			SplashScreen.Show("mTrax");
		}

		private static void UpdateState()
		{
		}

		private static void WriteStatus(string status)
		{
		}

#endregion EntryPoint
	}
}
