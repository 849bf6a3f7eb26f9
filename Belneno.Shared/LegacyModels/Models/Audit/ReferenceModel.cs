/*
 * A link reference with a URL, link text, image URL and message, all plain strings that are null
 * unless set.
 */
using Belneno.Shared.LegacyModels.Models.Common;
using Belneno.Shared.LegacyModels.Models;

namespace Belneno.Shared.LegacyModels.Models.Audit
{
    public class ReferenceModel
    {
        public string Url { get; set; }
        public string UrlText { get; set; }
        public string UrlImageUrl { get; set; }
        public string Message { get; set; }
    }
}
