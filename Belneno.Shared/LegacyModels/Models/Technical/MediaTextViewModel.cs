/*
 * Wraps a MediaText and exposes its Id, its Text and the Name of its TextType for display.
 */
namespace Belneno.Shared.LegacyModels.Models.Technical
{
    public class MediaTextViewModel
    {
        public Belneno.Shared.LegacyModels.Models.Common.MediaText mediaText { get; set; }

        public MediaTextViewModel()
        {
        }

        public MediaTextViewModel(Belneno.Shared.LegacyModels.Models.Common.MediaText mediaText)
        {
            this.mediaText = mediaText;
        }

        public int Id
        {
            get { return mediaText.Id; }
        }

        public string Text
        {
            get { return mediaText.Text; }
        }

        public string TextTypeName
        {
            // Reads through TextType, so it throws NullReferenceException when that reference or
            // mediaText is null.
            get { return mediaText.TextType.Name; }
        }
    }
}
