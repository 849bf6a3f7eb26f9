/*
 * Hex color codes for charts, grouped by chart kind; the default bar color and the Men doughnut
 * color are the same value.
 */
namespace Belneno.Web.Constants;

public static class ColorConstants
{
	public static class Charts
	{
		public static class Bars
		{
			public const string Default = "#006578";
		}

		public static class Doughnuts
		{
			public const string Men = "#006578";
			public const string Women = "#0090AB";
			public const string Gray = "#cdcdcd";
			public const string Error = "#ff0000";
		}
	}
}
