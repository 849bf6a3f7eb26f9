namespace Belneno.Web.Services;

public static class APIManager
{
    /// <summary>
    /// Root of the media basics routes; the platform follows as the next segment.
    /// </summary>
    public const string API_MEDIA_URL = "basics";
}

public static class Constants
{
    /// <summary>
    /// Code of the current period that dates the circulation figures.
    /// </summary>
    public const string PeriodCircDefName = "CIRCULATION";
}
