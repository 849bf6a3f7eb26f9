namespace Belneno.Shared.LegacyModels.Models.Technical
{
    /// <summary>
    /// One reference shown as a clickable image with a heading above and a description below.
    /// </summary>
    public class ReferenceModel
    {
        /// <summary>
        /// The url to navigate to when clicking the image
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// The text put above the image
        /// </summary>
        public string UrlText { get; set; }
        /// <summary>
        /// The image's url
        /// </summary>
        public string UrlImageUrl { get; set; }
        /// <summary>
        /// The description of the reference that should be shown under this.
        /// </summary>
        public string Message { get; set; }
    }
}
