/*
 * Static helpers for numeric settings controls: a spin-button handler for combo editors and small
 * arithmetic and formatting routines.
 */
using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinEditors;
using System.Windows.Forms;
using DravaLia.Win;
using Codecs;

namespace SpinControls
{
	class SpinButtonHelper : TextCodec
	{
	    public SpinButtonHelper()
	    {
	    }

	    public static void OnSpinClick(object sender, SpinButtonClickEventArgs e)
	    {
	        UltraComboEditor combo = (UltraComboEditor)sender;
	        int step = e.ButtonType == SpinButtonItem.NextItem ? 1 : -1;
	        // The index moves by one item and is clamped to the list, so it stays put at either
	        // end; with nothing selected (-1), either button picks the first item.
	        combo.SelectedIndex = Clamp(combo.SelectedIndex + step, 0, combo.Items.Count - 1);
	    }

	    /// <summary>
	    /// Assumes minimum is not above maximum; for example, Clamp(15, 1, 10) gives 10.
	    /// </summary>
	    internal static int Clamp(int value, int minimum, int maximum)
	    {
	        return Math.Max(minimum, Math.Min(maximum, value));
	    }

	    internal static float Interpolate(float from, float to, float amount)
	    {
	        return from + (to - from) * amount;
	    }

	    internal static float ScaleValue(int value)
	    {
	        return value / 10f;
	    }

	    internal static float ToRatio(int percent)
	    {
	        return percent / 100f;
	    }

	    internal static int RoundToInt(float value)
	    {
	        return (int)Math.Round(value);
	    }

	    internal static string FormatValue(float decibels)
	    {
	        return decibels.ToString("+0.0;-0.0;0.0") + " dB";
	    }
	}
}
