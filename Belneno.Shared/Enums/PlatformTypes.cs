/*
 * Platform kinds with Swedish display labels in Description attributes and implicit ordinals 0 to
 * 16. The set differs from the p-codes in FilterCodeConstants.Platforms: it has no TV member and
 * adds PrintPackage and DigitalPackage. Past Other, ordinals and codes therefore cannot be
 * converted by arithmetic.
 */
using System.ComponentModel;

namespace Belneno.Shared.Enums
{
    public enum PlatformTypes
    {
        [Description("Varumärke")]
        Brand,
        [Description("Total Digital")]
        TotalDigital,
        [Description("Desktop")]
        Desktop,
        [Description("Mobil")]
        Mobile,
        [Description("App")]
        App,
        [Description("Dagspress")]
        DailyPress,
        [Description("Tidskrift")]
        Magazine,
        [Description("Paket/Nätverk")]
        PackageNetwork,
        [Description("Sociala Medier")]
        SocialMedia,
        [Description("Nyhetsbrev")]
        Newsletter,
        [Description("Mediehus")]
        MediaHouse,
        [Description("Övriga")]
        Other,
        [Description("Radio")]
        Radio,
        [Description("Pod")]
        Podcast,
        [Description("Influencer")]
        Influencer,
        [Description("Printpaket")]
        PrintPackage,
        [Description("Digitalpaket")]
        DigitalPackage
    }
}
