/*
 * Picks a theme text colour for a hex background colour. The red, green and blue channels are
 * linearized and weighted into relative luminance, which is split at 0.5 into Light or Dark, and
 * dark mode swaps the two.
 */
using Kendo.Mvc.UI;
using System;
using System.Globalization;

namespace Pelbefen.Web.Console.Helpers
{
	public class ColorHelper
	{
		public static ThemeColor GetFontColor(string backgroundColor, bool darkMode)
		{
			var colorName = GetFontColor(backgroundColor);
			if (darkMode)
			{
				// Dark mode swaps Light and Dark, and Primary, which a blank background returns,
				// stays Primary.
				colorName = colorName switch
				{
					ThemeColor.Dark => ThemeColor.Light,
					ThemeColor.Light => ThemeColor.Dark,
					_ => ThemeColor.Primary,
				};
			}
			return colorName;
		}
		public static ThemeColor GetFontColor(string backgroundColor)
		{
			if (string.IsNullOrWhiteSpace(backgroundColor)) return ThemeColor.Primary;
			// After the optional '#' the string needs at least six hex digits, or Substring or
			// int.Parse throws.
			if (backgroundColor.StartsWith("#"))
				backgroundColor = backgroundColor.Substring(1);

			int red = int.Parse(backgroundColor.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
			int green = int.Parse(backgroundColor.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
			int blue = int.Parse(backgroundColor.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);

			// Calculate the relative luminance using WCAG formula
			double luminance = 0.2126 * Linearize(red / 255.0) +
							   0.7152 * Linearize(green / 255.0) +
							   0.0722 * Linearize(blue / 255.0);

			// For #808080 each channel is 128/255 ≈ 0.502, linearized to about 0.216, so the
			// luminance of 0.216 gives Dark; #FFFFFF gives 1.0 and Light.
			return luminance > 0.5 ? ThemeColor.Light : ThemeColor.Dark;
		}

		private static double Linearize(double colorChannel)
		{
			return colorChannel <= 0.03928 ? colorChannel / 12.92 : Math.Pow((colorChannel + 0.055) / 1.055, 2.4);
		}
	}

}
