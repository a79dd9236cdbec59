using System.Runtime.InteropServices;
using System.Drawing;

namespace ObviRex.Cupcake.Resources
{
	internal static class Lookups
	{
		#region UI Metric Retrieval

		public enum UIMetric
		{
			Point = 1,
			Pixel = 2,
			Scale = 3
		}

		[DllImport("aygshell.dll")]
		private static extern int SHGetUIMetrics(UIMetric metric, ref int result, int size, int required);

		public static float GetUIMetric(UIMetric metric)
		{
			int result = 0;
			SHGetUIMetrics(metric, ref result, 4, 0);  // The size should always equal that of an int (32 bit)

			// Point and Scale results are divided by 100, so a raw 150 yields 1.5; Pixel results
			// are returned unchanged.
			if (metric == UIMetric.Point || metric == UIMetric.Scale) {
				return result / 100.0f;
			}
			return result;
		}
		#endregion

		#region Currency/Number Formatting
		public static char CurrencySymbol
		{
			get { return '$'; }
		}

		public static char DecimalSeparator
		{
			get { return '.'; }
		}

		public static int HoleCardSpacing
		{
			get { return 5; }
		}
		#endregion

		#region Fonts

		private static Font _smallSansSerif;

		public static float SmallFontSize
		{
			// Queries the native scale on every read: a scale of 1.5 gives 6, while 1.0 or below
			// gives 8.
			get { return GetUIMetric(UIMetric.Scale) > 1 ? 6 : 8; }
		}

		public static Font GetCommonFont(CommonFonts font)
		{
			switch (font)
			{
				case CommonFonts.SmallSansSerif:
					// Built once on first request and cached, so later scale changes do not resize
					// it.
					if (_smallSansSerif == null)
					{
						_smallSansSerif = new Font(Statics.DefaultFont, SmallFontSize, FontStyle.Regular);
					}
					return _smallSansSerif;
			}

			// Other values return the cached small font, which stays null until SmallSansSerif has
			// been requested.
			return _smallSansSerif;
		}

		#endregion
	}
}
