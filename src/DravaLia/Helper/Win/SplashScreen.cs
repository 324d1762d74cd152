using System.Drawing;
using System.Windows.Forms;

namespace DravaLia.Helper.Win
{
    /// <summary>
    /// The window shown while the program starts, with a line of status text.
    /// </summary>
    public static class SplashScreen
    {
        private static Form form;
        private static Label status;

        public static void Show(string title)
        {
            form = new Form();
            form.FormBorderStyle = FormBorderStyle.None;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.Size = new Size(360, 120);
            form.BackColor = Color.FromArgb(142, 33, 110);
            form.ForeColor = Color.White;
            Label caption = new Label();
            caption.Text = title;
            caption.Font = new Font(FontFamily.GenericSansSerif, 16f, FontStyle.Bold);
            caption.SetBounds(12, 20, 336, 36);
            status = new Label();
            status.SetBounds(12, 80, 336, 24);
            form.Controls.Add(caption);
            form.Controls.Add(status);
            form.Show();
            Application.DoEvents();
        }

        public static void SetStatus(string text)
        {
            if (form != null)
            {
                status.Text = text;
                Application.DoEvents();
            }
        }

        public static void Close()
        {
            if (form != null)
            {
                form.Close();
                form = null;
            }
        }
    }
}
