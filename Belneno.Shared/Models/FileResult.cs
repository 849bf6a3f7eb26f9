namespace Belneno.Shared.Models
{
    /// <summary>
    /// A file the API produced, such as a CSV export, ready to download.
    /// </summary>
    public class FileResult
    {
        public byte[] FileContents { get; set; }
        public string ContentType { get; set; }
        public string FileDownloadName { get; set; }
    }
}
