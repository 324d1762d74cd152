using System;
using System.Windows.Forms;
using DravaLia.Helper.Win;

namespace DravaLia.mTrax
{
    /// <summary>
    /// The main window: it hosts the player's panels and opens the documents and dialogs.
    /// </summary>
    public class frmMain : Form
    {
        private MenuStrip menuStrip;

        public frmMain()
        {
            InitializeComponent();
        }

        private void frmMain_Shown(object sender, EventArgs e)
        {
            SplashScreen.Close();
        }

        private void InitializeComponent()
        {
            menuStrip = new MenuStrip();
            SuspendLayout();
            MainMenuStrip = menuStrip;
            Controls.Add(menuStrip);
            IsMdiContainer = true;
            ClientSize = new System.Drawing.Size(800, 600);
            Name = "frmMain";
            Shown += new EventHandler(frmMain_Shown);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
