/*
 * Media kind flags, plus a lookup that turns a legacy integer media type id into a single flag.
 * The ids in MediaTypeHelper are not bit positions: id 3 maps to Desktop (16) and id 14 to
 * Oneshots (4). The table is therefore the only link between the two numberings.
 */
using System;
using System.Collections.Generic;

namespace Belneno.Shared.LegacyModels.Enums
{
    [Flags]
    public enum MediaTypes
    {
        Unknown = 0,
        Dailies = 1,
        Magazines = 2,
        Oneshots = 4,
        Sections = 8,
        Desktop = 16,
        Mobile = 32,
        MobileApps = 64,
        WebbTv = 128,
        MobileTv = 256,
        Subsites = 512,
        Newsletters = 1024,
        Package = 2048,
        Rs = 4096,
        MediaHouse = 8192,
        Radio = 16384,
        Tv = 32768,
        SocialMedia = 65536,
        Publisher = 131072,
        Events = 262144,
        Brands = 524288,
        Sales = 1048576,
        Owners = 2097152,
        Influencers = 4194304,
        Sesame = 8388608,
        TotalDigital = 16777216,
        /// <summary>
        /// The bit for 33554432 is skipped: TotalDigital is 2 to the 24th and MobileSections is 2
        /// to the 26th.
        /// </summary>
        MobileSections = 67108864,
        /// <summary>
        /// All is every defined flag OR'd together: bits 0 to 24 give 33554431, and adding
        /// MobileSections (67108864) gives 100663295. A new flag is not included in All until this
        /// number is updated.
        /// </summary>
        All = 100663295,
    }

    public static class MediaTypeHelper
    {
        /// <summary>
        /// Ids 5 and -5 both map to Package. MobileSections and All have no id, so GetMediaType
        /// never returns them, and every result is a single flag.
        /// </summary>
        private static Dictionary<int, MediaTypes> mediaTypes = new Dictionary<int, MediaTypes>
        {
                { 0, MediaTypes.Unknown },
                { 1, MediaTypes.Dailies },
                { 2, MediaTypes.Magazines },
                { 3, MediaTypes.Desktop },
                { 4, MediaTypes.Newsletters },
                { 5, MediaTypes.Package },
                { -5, MediaTypes.Package },
                { 6, MediaTypes.Rs },
                { 7, MediaTypes.MediaHouse },
                { 8, MediaTypes.Mobile },
                { 9, MediaTypes.MobileApps },
                { 10, MediaTypes.WebbTv },
                { 11, MediaTypes.Radio },
                { 12, MediaTypes.Tv },
                { 13, MediaTypes.MobileTv },
                { 14, MediaTypes.Oneshots },
                { 15, MediaTypes.SocialMedia },
                { 16, MediaTypes.Sections },
                { 17, MediaTypes.Publisher },
                { 18, MediaTypes.Subsites },
                { 19, MediaTypes.Events },
                { 20, MediaTypes.Brands },
                { 21, MediaTypes.Sales },
                { 22, MediaTypes.Owners },
                { 23, MediaTypes.Influencers },
                { 24, MediaTypes.Sesame },
                { 25, MediaTypes.TotalDigital },
        };

        /// <summary>
        /// Any id not in the table, e.g. 26 or -1, yields Unknown, the same result as id 0. Callers
        /// therefore cannot tell a missing id from an explicit 0.
        /// </summary>
        public static MediaTypes GetMediaType(int mediaTypeId)
        {
            if (!mediaTypes.ContainsKey(mediaTypeId))
                return MediaTypes.Unknown;
            return mediaTypes[mediaTypeId];
        }
    }
}
