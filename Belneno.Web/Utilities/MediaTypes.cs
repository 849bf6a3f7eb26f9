/*
 * Flag enum of media categories in which every member except Unknown and All takes one bit of its
 * own, so values combine with bitwise OR. Some members carry a System.ComponentModel Description
 * text.
 */
using System.ComponentModel;

namespace Belneno.Web.Utilities;

[Flags]
public enum MediaTypes
{
    /// <summary>
    /// Has no bits set, so HasFlag(Unknown) is true for any value.
    /// </summary>
    Unknown = 0,

    [Description("daily")]
    Dailies = 1 << 0,

    [Description("magazine")]
    Magazines = 1 << 1,

    Oneshots = 1 << 2,

    Sections = 1 << 3,

    [Description("desktop")]
    Desktop = 1 << 4,

    [Description("mobile")]
    Mobile = 1 << 5,

    [Description("mobile-app")]
    MobileApps = 1 << 6,

    WebbTv = 1 << 7,

    MobileTv = 1 << 8,

    Subsites = 1 << 9,

    Newsletters = 1 << 10,

    Package = 1 << 11,

    Rs = 1 << 12,

    [Description("media-house")]
    MediaHouse = 1 << 13,

    Radio = 1 << 14,

    Tv = 1 << 15,

    SocialMedia = 1 << 16,

    Publisher = 1 << 17,

    Events = 1 << 18,

    [Description("brand")]
    Brands = 1 << 19,

    Sales = 1 << 20,

    [Description("owner")]
    Owners = 1 << 21,

    Influencers = 1 << 22,

    Sesame = 1 << 23,

    [Description("total-digital")]
    TotalDigital = 1 << 24,

    /// <summary>
    /// Bit 25 is unassigned, so this value is 67108864.
    /// </summary>
    MobileSections = 1 << 26,

    /// <summary>
    /// ORs every named flag, setting bits 0 to 24 and 26, so (x &amp; All) == x holds only when x
    /// contains nothing but defined flags.
    /// </summary>
    All = Dailies | Magazines | Oneshots | Sections | Desktop | Mobile | MobileApps | WebbTv | MobileTv | Subsites | Newsletters | Package
        | Rs | MediaHouse | Radio | Tv | SocialMedia | Publisher | Events | Brands | Sales | Owners | Influencers | Sesame | TotalDigital
        | MobileSections,
}
