using System.Windows.Forms;

namespace DravaLia.mTrax.Controls
{
    /// <summary>
    /// A button that raises DoubleClick as well as Click.
    /// </summary>
    public class UltraDoubleClickButton : Button
    {
        public UltraDoubleClickButton()
        {
            SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
        }
    }
}
