/*
 * Turns integer media type ids into MediaTypes values through one fixed table, falling back to
 * Unknown for ids the table lacks. IsMediaType builds on that lookup to test an id against a list
 * of wanted types.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Web.Utilities
{
    public static class MediaTypeHelper
    {
        /// <summary>
        /// Ids 0 through 25 each have an entry, and both 5 and -5 map to Package; so 26 or -1 fall
        /// through to Unknown.
        /// </summary>
        private static Dictionary<int, MediaTypes> mediaTypes = new Dictionary<int, MediaTypes>
        {
            {0, MediaTypes.Unknown},
            {1, MediaTypes.Dailies},
            {2, MediaTypes.Magazines},
            {3, MediaTypes.Desktop},
            {4, MediaTypes.Newsletters},
            {5, MediaTypes.Package},
            {-5, MediaTypes.Package},
            {6, MediaTypes.Rs},
            {7, MediaTypes.MediaHouse},
            {8, MediaTypes.Mobile},
            {9, MediaTypes.MobileApps},
            {10, MediaTypes.WebbTv},
            {11, MediaTypes.Radio},
            {12, MediaTypes.Tv},
            {13, MediaTypes.MobileTv},
            {14, MediaTypes.Oneshots},
            {15, MediaTypes.SocialMedia},
            {16, MediaTypes.Sections},
            {17, MediaTypes.Publisher},
            {18, MediaTypes.Subsites},
            {19, MediaTypes.Events},
            {20, MediaTypes.Brands},
            {21, MediaTypes.Sales},
            {22, MediaTypes.Owners},
            {23, MediaTypes.Influencers},
            {24, MediaTypes.Sesame},
            {25, MediaTypes.TotalDigital},
        };

        public static MediaTypes GetMediaType(int mediaTypeId)
        {
            // Checking first keeps a missing id from throwing KeyNotFoundException at the indexer
            // below.
            if (!mediaTypes.ContainsKey(mediaTypeId))
            {
                return MediaTypes.Unknown;
            }
            return mediaTypes[mediaTypeId];
        }
        /// <summary>
        /// This maps the raw id through GetMediaType, so it does not depend on the enum's own numeric
        /// values. For example, -5 is turned into Package here. With no types passed, the
        /// result is false.
        /// </summary>
        public static bool IsMediaType(int mediaTypeId, params MediaTypes[] types)
        {
            // Since missing ids become Unknown, IsMediaType(99, MediaTypes.Unknown) returns true,
            // just as IsMediaType(0, MediaTypes.Unknown) does.
            return types.Contains(GetMediaType(mediaTypeId));
        }
    }
}
