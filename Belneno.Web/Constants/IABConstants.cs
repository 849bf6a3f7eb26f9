/*
 * Holds a fixed list of ad sizes as "width x height" text, with single spaces around the x, for
 * other code to read.
 */
namespace Belneno.Web.Constants;

public static class IABConstants
{
    /// <summary>
    /// IAB Standard Size Ads
    /// </summary>
    public static string[] Sizes = new []
    {
        "980 x 120", "980 x 240", "980 x 360",
        "50 x 120" , "50 x 240" , "50 x 280" , "50 x 360" , "50 x 480", 
        "468 x 120", "468 x 240", "468 x 360", "468 x 480",
        "300 x 250", "320 x 50" , "320 x 80" , "320 x 160", "320 x 240",
        "320 x 320", "320 x 480", "728 x 90" , "180 x 150" , "160 x 600"
    };
}
