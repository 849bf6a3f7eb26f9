/*
 * A single text entry of a given type in a media text table.
 */
namespace Belneno.Web.Models
{
    public class MediaTextTableRow
    {
        public string TextType { get; set; }
        public string Text { get; set; }
    }
}
