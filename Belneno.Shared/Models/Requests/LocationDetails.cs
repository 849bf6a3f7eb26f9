namespace Belneno.Shared.Models.Requests
{
    /// <summary>
    /// Where in the site a request is made: the base (brand, owner, package …) and the medium
    /// below it, each by platform and friendly name, and the area of a grid.
    /// </summary>
    public class LocationDetails
    {
        public string BasePlatform { get; set; }
        public string FriendlyBaseName { get; set; }
        public string MediaPlatform { get; set; }
        public string MediaFriendly { get; set; }
        public string Area { get; set; }
    }
}
