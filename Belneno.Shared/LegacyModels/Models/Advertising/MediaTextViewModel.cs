/*
 * A read-only wrapper over a MediaText; Id, Text and TextTypeName read through to it on each
 * access. With the parameterless constructor, or with a null TextType, these getters throw
 * NullReferenceException until mediaText is set.
 */
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Advertising
{
    public class MediaTextViewModel
    {
        public MediaText mediaText { get; set; }
        public MediaTextViewModel() { }
        public MediaTextViewModel(MediaText mediaText)
        {
            this.mediaText = mediaText;
        }

        public int Id { get { return mediaText.Id; } }
        public string Text { get { return mediaText.Text; } }
        public string TextTypeName { get { return mediaText.TextType.Name; } }
    }
}
