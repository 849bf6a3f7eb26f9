/*
 * Fixed short string codes for filter values, grouped by kind in nested static classes. Each code
 * is a one-letter group prefix (a, p, g, c or i) followed by a two-digit number, so codes from
 * different groups never collide. Because they are const, their values are copied into every
 * assembly that references them at compile time, so changing a value means rebuilding those
 * assemblies.
 */
namespace Belneno.Shared.Constants
{
    public static class FilterCodeConstants
    {
        public static class Ages
        {
            /// <summary>
            /// The age codes run from a01 to a09 with no gaps. Low, Medium and High form a second
            /// set of bands, and their ranges, going by their comments, overlap those of the first
            /// six codes.
            /// </summary>
            public const string Youngest = "a01"; //15-24
            public const string Younger = "a02"; // 25-34
            public const string Young = "a03"; // 35-44
            public const string Old = "a04"; // 45-64
            public const string Older = "a05"; // 65-74
            public const string Oldest = "a06"; // 75-*
            public const string Low = "a07"; //0-19
            public const string Medium = "a08"; //20-49
            public const string High = "a09"; //50-*

            /// <summary>
            /// All holds only the six codes Youngest to Oldest, in ascending order, so iterating
            /// All never yields a07, a08 or a09. It is a readonly field rather than a const because
            /// arrays cannot be constants.
            /// </summary>
            public static readonly string[] All = { Youngest, Younger, Young, Old, Older, Oldest };
        }

        public static class Platforms
        {
            /// <summary>
            /// The p-numbers match PlatformTypes ordinals plus one only up to Other (ordinal 11,
            /// p12). TV at p13 has no PlatformTypes member, so the two diverge from there: Radio is
            /// p14 here but ordinal 12 in PlatformTypes.
            /// </summary>
            public const string Brand = "p01"; //Varumärke
            public const string TotalDigital = "p02"; //Total digital
            public const string Desktop = "p03"; //Desktop kombinerad
            public const string Mobile = "p04"; //Mobil kombinerad
            public const string App = "p05"; //App
            public const string Daily = "p06"; //Dagspress
            public const string Magazine = "p07"; //Tidskrifter
            public const string PackageNetwork = "p08"; //Paket/Nätverk
            public const string SocialMedia = "p09"; //Sociala medier
            public const string Newsletters = "p10"; //Nyhetsbrev
            public const string MediaHouses = "p11"; //Mediehus
            public const string Other = "p12"; //Övrigt/Minoritets
            public const string TV = "p13"; //TV
            public const string Radio = "p14"; //Radio
            public const string Podcast = "p15"; //Podd
            public const string Influencers = "p16"; //Influencers
        }

        public static class Genders
        {
            public const string Women = "g01";
            public const string Men = "g02";
        }

        public static class Categories
        {
            /// <summary>
            /// Codes follow the Swedish alphabetical order of the names, where å, ä and ö sort
            /// after z, so Byggverksamhet is c05 and Båt is c06. Several identifiers contain
            /// non-ASCII letters, which C# accepts, so the file must keep an encoding that
            /// preserves them.
            /// </summary>
            public const string AktivitetFritid = "c01"; //Aktivitet och Fritid
            public const string Andrasamhälleligatjänster = "c02";
            public const string BarnochFöräldrar = "c03";
            public const string BilochMC = "c04";
            public const string Byggverksamhet = "c05";
            public const string Båt = "c06";
            public const string Data = "c07";
            public const string Energiförsörjning = "c08";
            public const string Familj = "c09";
            public const string Finansiellverksamhet = "c10";
            public const string Fotoochvideo = "c11";
            public const string Företagstjänster = "c12";
            public const string Handel = "c13";
            public const string Hemochträdgård = "c14";
            public const string Historiaochvetenskap = "c15";
            public const string Hotellochrestaurangverksamhet = "c16";
            public const string Husdjur = "c17";
            public const string Hälsoochsjukvård = "c18";
            public const string Idrottmotionochhälsa = "c19";
            public const string Jobb = "c20";
            public const string Jordbrukjaktochskogsbruk = "c21";
            public const string Konstochdesign = "c22";
            public const string Kultur = "c23";
            public const string KvinnaLivsstil = "c24";
            public const string Kändis = "c25";
            public const string Livsstil = "c26";
            public const string ManLivsstil = "c27";
            public const string Matochdryck = "c28";
            public const string Nyheter = "c29"; //Nyheter och Samhälleliga tjänster
            public const string Offentligverksamhet = "c30";
            public const string PolitikOpinionDebatt = "c31";
            public const string Privatekonomi = "c32"; //Ekonomi
            public const string Resor = "c33";
            public const string Samhälle = "c34"; //Samhälle
            public const string Tillverkning = "c35";
            public const string Transportochkommunikation = "c36";
            public const string Ungdom = "c37";
            public const string Utbildning = "c38";
            public const string VäderochMiljö = "c39";
        }

        public static class Infographics
        {
            public const string Interests = "i01";
            public const string Spending = "i02";
            public const string Advertisers = "i03";
            public const string Reach = "i04";
            public const string Circulation = "i05";
            public const string HouseholdCoverage = "i06";
            public const string Subscription = "i07";
        }
    }
}
