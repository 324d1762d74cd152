/*
 * Shows a borderless, non-blocking wait popup with an image and a message over the owner window.
 * Asks the user for a folder until one is picked or the dialog is dismissed, and creates that
 * folder if it is absent. Joins five application settings into one labelled, comma-separated line.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace WindowUtilities 
{   
    /// <summary>
    /// Window helpers: a wait popup, a folder chooser and the settings as one line of text.
    /// </summary>
    class FormHelper{
        public static void ShowWaitForm(string message, System.Windows.Forms.Form owner) {
            Form frmWaitForm = new Form();
            // 142, 33, 110
            Label lbl = new Label();
            PictureBox box = new PictureBox();
            // Switches to the wait cursor while the popup appears.
            Cursor.Current = Cursors.WaitCursor;
            frmWaitForm.StartPosition = FormStartPosition.Manual;
            frmWaitForm.FormBorderStyle = FormBorderStyle.None;
            frmWaitForm.Size = new System.Drawing.Size(200, 50);
            // The Manual start position set above makes this Location take effect. It puts the
            // popup's top-left corner on the owner's top-left corner, in screen coordinates.
            frmWaitForm.Location = owner.Location;
            box.Size = new System.Drawing.Size(32, 32);
            box.Image = global::DravaLia.mTrax.Properties.Resources.yellowdot;
            box.Location = new System.Drawing.Point(3, 16);
            // The form is neither kept nor returned, so a click on the image is the shown way to
            // close the popup.
            box.Click += delegate { frmWaitForm.Close(); };
            lbl.Text = message;
            lbl.Location = new System.Drawing.Point(44, 24);
            lbl.Size = new System.Drawing.Size(130, 20);
            lbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            lbl.BackColor = System.Drawing.Color.FromArgb(142, 33, 110);
            frmWaitForm.Controls.Add(box);
            frmWaitForm.Controls.Add(lbl);
            frmWaitForm.FormBorderStyle = FormBorderStyle.None;
            frmWaitForm.BackColor = System.Drawing.Color.FromArgb(142, 33, 110);
            // Show does not block, so the caller carries on. Refresh paints the popup at once, so
            // the message appears even if the caller then keeps the UI thread busy.
            frmWaitForm.Show();
            frmWaitForm.Refresh();
        }
        public static String SelectFolder(System.Windows.Forms.Form owner)
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            string sDir = "";
            // The loop repeats only when OK comes back with an empty SelectedPath. Any other
            // result returns null, and a non-empty path ends the loop.
            while (sDir == "")
            {
                dialog.Description = "Select a directory";
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK && !string.IsNullOrEmpty(dialog.SelectedPath))
                {
                    sDir = dialog.SelectedPath;
                    // Creates the chosen folder if it does not exist, so the returned path names
                    // an existing directory.
                    DirectoryInfo dirInfo = new DirectoryInfo(sDir);
                     if (!dirInfo.Exists)
                     {
                     dirInfo.Create();
                     }
                }
                else if (result != DialogResult.OK)
                {
                    dialog.Dispose();
                    return null;

                }
            }
            dialog.Dispose();
            // Gives focus back to the owner once the modal dialog has closed.
            owner.Focus();
            return sDir;
        }
        public static String GetSettingsText()
        {
            // The values follow the label in this fixed order, separated by a comma and a space:
            // LibraryPath, CurrentCulture, HostName, Port, OverwriteFiles.
            return "mySettings:- " +
            global::DravaLia.mTrax.Properties.Settings.Default.LibraryPath + ", " +
            global::DravaLia.mTrax.Properties.Settings.Default.CurrentCulture + ", " +
            global::DravaLia.mTrax.Properties.Settings.Default.HostName + ", " +
            global::DravaLia.mTrax.Properties.Settings.Default.Port + ", " +
            global::DravaLia.mTrax.Properties.Settings.Default.OverwriteFiles ;
        }
    }
}
