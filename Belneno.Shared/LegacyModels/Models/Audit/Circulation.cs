/*
 * Holds one audited circulation figure for a media over a date period, with an optional parent
 * circulation, child circulations and the item rows that break the figure down. Display names come
 * from static lookup tables. PeriodFrom and PeriodTo are formatted as "MM-dd" and looked up in
 * nested start/end tables, and the resulting period label is combined with a certificate-type
 * label, the variant label and a year. Lookups that find nothing fall back to "Övriga" for the
 * period or to an empty part for the certificate type. AddCirculationItem is the way to attach
 * items so that each item points back to its circulation.
 */
using Belneno.Shared.LegacyModels.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Shared.LegacyModels.Models.Audit
{
    public class Circulation
    {
        /// <summary>
        /// Both collections start empty rather than null, so AddCirculationItem and callers can add
        /// to them at once.
        /// </summary>
        public Circulation()
        {
            Circulations = new List<Circulation>();
            CirculationItems = new List<CirculationItem>();
        }

        public virtual int Id { get; set; }
        public virtual CirculationVariant CirculationVariant { get; set; }
        /// <summary>
        /// Indexes the dictionary directly, so a variant missing from variantNames throws
        /// KeyNotFoundException. TsUpplaga maps to null, which the name builders treat as no
        /// variant part.
        /// </summary>
        public virtual string CirculationVariantName { get { return variantNames[CirculationVariant]; } }
        public virtual Circulation PartOfCirculation { get; set; }
        public virtual IList<Circulation> Circulations { get; set; }
        public virtual IList<CirculationItem> CirculationItems { get; set; }
        public virtual int MediaId { get; set; }
        public virtual DateTime PeriodFrom { get; set; }
        public virtual DateTime PeriodTo { get; set; }
        public virtual CertificateType CertificateType { get; set; }
        public virtual CirculationType CirculationType { get; set; }
        public virtual CirculationStatus Status { get; set; }
        public virtual int? Value { get; set; }
        public virtual int? Issues { get; set; }
        public virtual float? Frequency { get; set; }
        public virtual FrequencyUnit FrequencyUnit { get; set; }
        public virtual float? DegreeOfPayment { get; set; }
        public virtual string Auditor { get; set; }
        public virtual int? CheckedById { get; set; }
        public virtual string Note { get; set; }
        public virtual string PeriodNote { get; set; }
        public virtual bool IsForced { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        public virtual DateTime? Public { get; set; }
        public virtual string TableName { get; set; }
        public virtual int PostId { get; set; }

        /// <summary>
        /// Sets the item's back-reference before adding it so both sides of the link agree. It
        /// neither checks for duplicates nor detaches the item from a circulation it already
        /// belonged to.
        /// </summary>
        public virtual void AddCirculationItem(CirculationItem circulationItem) 
        {
            circulationItem.Circulation = this;
            CirculationItems.Add(circulationItem);
        }

        /// <summary>
        /// The four name properties recompute from the current period, certificate type and variant
        /// on every read.
        /// </summary>
        public virtual string PeriodName { get { return GetPeriodName(PeriodFrom, PeriodTo); } }
        public virtual string FullName { get { return GetFullName(PeriodFrom, PeriodTo, CertificateType, CirculationVariantName); } }
        public virtual string ShortName { get { return GetShortName(PeriodFrom, PeriodTo, CertificateType, CirculationVariantName, true); } }
        public virtual string ShortNameWithoutVariant { get { return GetShortName(PeriodFrom, PeriodTo, CertificateType, CirculationVariantName, false); } }

        /// <summary>
        /// A null label means the variant adds nothing to generated names.
        /// </summary>
        private static readonly Dictionary<CirculationVariant, string> variantNames = new Dictionary<CirculationVariant, string>
        {
            { CirculationVariant.TsUpplaga, null },
            { CirculationVariant.TsTotal, "TS total" },
            { CirculationVariant.DigitalPublication, "Varav digital upplaga" },
            { CirculationVariant.Plus, "Varav digitala plusabonnemang" }
        };

        /// <summary>
        /// The outer key is the start date's "MM-dd" and the inner key is the end date's "MM-dd".
        /// Years are ignored, so 07-01 to 06-30 reads as "Helår" across two calendar years. Both
        /// 02-28 and 02-29 are listed so February ends in leap years too.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> periodNames = new Dictionary<string, Dictionary<string, string>>
        {
            { "01-01", new Dictionary<string, string> { { "01-31", "Januari" }, { "03-31", "Kvartal 1" }, { "04-30", "Tertial 1" }, { "06-30", "Första halvåret" }, { "12-31", "Helår" } } },
            { "02-01", new Dictionary<string, string> { { "02-28", "Februari" }, { "02-29", "Februari" } } },
            { "03-01", new Dictionary<string, string> { { "03-31", "Mars" } } },
            { "04-01", new Dictionary<string, string> { { "04-30", "April" }, { "06-30", "Kvartal 2" } } },
            { "05-01", new Dictionary<string, string> { { "05-31", "Maj" }, { "08-31", "Tertial 2" } } },
            { "06-01", new Dictionary<string, string> { { "06-30", "Juni" } } },
            { "07-01", new Dictionary<string, string> { { "06-30", "Helår" }, { "07-31", "Juli" }, { "09-30", "Kvartal 3" }, { "12-31", "Andra halvåret" } } },
            { "08-01", new Dictionary<string, string> { { "08-31", "Augusti" } } },
            { "09-01", new Dictionary<string, string> { { "09-30", "September" }, { "12-31", "Tertial 3" } } },
            { "10-01", new Dictionary<string, string> { { "10-31", "Oktober" }, { "12-31", "Kvartal 4" } } },
            { "11-01", new Dictionary<string, string> { { "11-30", "November" } } },
            { "12-01", new Dictionary<string, string> { { "12-31", "December" } } }
        };

        /// <summary>
        /// Mirrors periodNames with abbreviations. Full-year periods map to an empty string, which
        /// GetShortName drops from the name.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> periodNamesShort = new Dictionary<string, Dictionary<string, string>>
        {
            { "01-01", new Dictionary<string, string> { { "01-31", "Jan" }, { "03-31", "Kv 1" }, { "04-30", "T1" }, { "06-30", "FH 1" }, { "12-31", "" } } },
            { "02-01", new Dictionary<string, string> { { "02-28", "Feb" }, { "02-29", "Feb" } } },
            { "03-01", new Dictionary<string, string> { { "03-31", "Mar" } } },
            { "04-01", new Dictionary<string, string> { { "04-30", "Apr" }, { "06-30", "Kv 2" } } },
            { "05-01", new Dictionary<string, string> { { "05-31", "Maj" }, { "08-31", "T2" } } },
            { "06-01", new Dictionary<string, string> { { "06-30", "Jun" } } },
            { "07-01", new Dictionary<string, string> { { "06-30", "" }, { "07-31", "Jul" }, { "09-30", "Kv 3" }, { "12-31", "AH" } } },
            { "08-01", new Dictionary<string, string> { { "08-31", "Aug" } } },
            { "09-01", new Dictionary<string, string> { { "09-30", "Sep" }, { "12-31", "T3" } } },
            { "10-01", new Dictionary<string, string> { { "10-31", "Okt" }, { "12-31", "Kv 4" } } },
            { "11-01", new Dictionary<string, string> { { "11-30", "Nov" } } },
            { "12-01", new Dictionary<string, string> { { "12-31", "Dec" } } }
        };

        /// <summary>
        /// Several certificate types share the label "TS-upplaga".
        /// </summary>
        private static readonly Dictionary<CertificateType, string> certificateTypeNames = new Dictionary<CertificateType, string>
        {
            { CertificateType.RsDistribution, "RS-distribution" },
            { CertificateType.TsDagspressupplaga, "TS-upplaga" },
            { CertificateType.TsFackpressdistribution, "TS-distribution" },
            { CertificateType.TsFackpressupplaga, "TS-upplaga" },
            { CertificateType.TsPopulärpressupplaga, "TS-upplaga" },
            { CertificateType.TsSnabbupplaga, "TS-snabbupplaga" }
        };

        /// <summary>
        /// Every listed certificate type abbreviates to "TS".
        /// </summary>
        private static readonly Dictionary<CertificateType, string> certificateTypeNamesShort = new Dictionary<CertificateType, string>
        {
            { CertificateType.RsDistribution, "TS" },
            { CertificateType.TsDagspressupplaga, "TS" },
            { CertificateType.TsFackpressdistribution, "TS" },
            { CertificateType.TsFackpressupplaga, "TS" },
            { CertificateType.TsPopulärpressupplaga, "TS" },
            { CertificateType.TsSnabbupplaga, "TS" }
        };

        /// <summary>
        /// A start date with no entry, or an end date with no entry under it, yields "Övriga".
        /// SingleOrDefault on a dictionary returns a default pair whose Value is null when nothing
        /// matches. For example, 2021-04-01 to 2021-06-30 gives "Kvartal 2".
        /// </summary>
        public static string GetPeriodName(DateTime from, DateTime to)
        {
            var subDictionary = periodNames.SingleOrDefault(x => x.Key.Equals(from.ToString("MM-dd"))).Value;

            if (subDictionary != null)
            {
                return subDictionary.SingleOrDefault(y => y.Key.Equals(to.ToString("MM-dd"))).Value ?? "Övriga";
            }

            return "Övriga";
        }

        /// <summary>
        /// Same lookup against the short table. For example, 2021-01-01 to 2021-12-31 gives the
        /// empty string, and 2021-05-01 to 2021-08-31 gives "T2".
        /// </summary>
        public static string GetPeriodNameShort(DateTime from, DateTime to)
        {
            var subDictionary = periodNamesShort.SingleOrDefault(x => x.Key.Equals(from.ToString("MM-dd"))).Value;

            if (subDictionary != null)
            {
                return subDictionary.SingleOrDefault(y => y.Key.Equals(to.ToString("MM-dd"))).Value ?? "Övriga";
            }

            return "Övriga";
        }

        /// <summary>
        /// Parts are joined as label, lowercased period in parentheses, variant in parentheses,
        /// then the year. Blank parts are dropped. An unknown certificate type gives a null label,
        /// which concatenates as nothing. For example, TsDagspressupplaga, 2019-07-01 to 2020-06-30
        /// and a null variant give "TS-upplaga (helår) 2020".
        /// </summary>
        public static string GetFullName(DateTime from, DateTime to, CertificateType certificateType, string circulationVariantName)
        {
            // The year comes from the end date, so a split year is named by the year it ends in.
            var year = to.Year.ToString();
            var periodName = GetPeriodName(from, to);
            var certificateTypeName = certificateTypeNames.SingleOrDefault(x => x.Key.Equals(certificateType)).Value;

            return certificateTypeName +
                    (string.IsNullOrWhiteSpace(periodName) ? string.Empty : string.Format(" ({0})", periodName.ToLower())) +
                    (string.IsNullOrWhiteSpace(circulationVariantName) ? string.Empty : string.Format(" ({0})", circulationVariantName)) +
                    " " + year;
        }

        /// <summary>
        /// Like GetFullName but with the short tables, and includeVariant can drop the variant
        /// part. The year comes from the start date. So RsDistribution, 2019-07-01 to 2020-06-30
        /// gives "TS 2019", while 2023-10-01 to 2023-12-31 with variant "TS total" and
        /// includeVariant true gives "TS (kv 4) (TS total) 2023".
        /// </summary>
        public static string GetShortName(DateTime from, DateTime to, CertificateType certificateType, string circulationVariantName, bool includeVariant)
        {
            var year = from.Year.ToString();
            var periodName = GetPeriodNameShort(from, to);
            var certificateTypeName = certificateTypeNamesShort.SingleOrDefault(x => x.Key.Equals(certificateType)).Value;

            return certificateTypeName +
                    (string.IsNullOrWhiteSpace(periodName) ? string.Empty : string.Format(" ({0})", periodName.ToLower())) +
                    (includeVariant ? (string.IsNullOrWhiteSpace(circulationVariantName) ? string.Empty : string.Format(" ({0})", circulationVariantName)) : string.Empty) +
                    " " + year;
        }        
    }
}
