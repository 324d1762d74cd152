using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using System.Windows.Forms;
using DravaLia.Win;
using Codecs;

namespace SpinControls
{
	/// <summary>
	/// SpinButtonHelper inherits TextCodec, so TextCodec's static helpers are reachable through
	/// this type as well.
	/// </summary>
	class SpinButtonHelper : TextCodec
	{
	    public SpinButtonHelper()
	    {
	    }

	    /// <summary>
	    /// The signature matches the Infragistics SpinButtonClick event, so this can be attached
	    /// directly as a handler.
	    /// </summary>
	    public static void OnSpinClick(object b, SpinButtonClickEventArgs c)
	    {
	        UltraComboEditor combo = (UltraComboEditor)b;
	        int step = c.ButtonType == SpinButtonItem.NextItem ? 1 : -1;
	        combo.SelectedIndex = Clamp(combo.SelectedIndex + step, 0, combo.Items.Count - 1);
	    }

	    internal static int Clamp(int b, int c, int e)
	    {
	        return Math.Max(c, Math.Min(e, b));
	    }

	    internal static float Interpolate(float b, float c, float e)
	    {
	        return b + (c - b) * e;
	    }

	    internal static float ScaleValue(int b)
	    {
	        return b / 10f;
	    }

	    internal static float ToRatio(int b)
	    {
	        return b / 100f;
	    }

	    internal static int RoundToInt(float b)
	    {
	        return (int)Math.Round(b);
	    }

	    internal static string FormatValue(float b)
	    {
	        return b.ToString("+0.0;-0.0;0.0") + " dB";
	    }
	}
}
