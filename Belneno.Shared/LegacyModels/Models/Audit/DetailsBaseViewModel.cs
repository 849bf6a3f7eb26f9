/*
 * Base for audit detail views, built around one circulation record, an optional previous record
 * for comparison, a region and a list of per-media day-type codes. Most properties read straight
 * through to the circulation. Day and Serial find the first day-type entry whose MediaId matches
 * the circulation's, then translate its code into a Swedish label and a sort number.
 */
using System.Collections.Generic;
using System.Linq;
using Belneno.Shared.LegacyModels.Models.Common;
using Belneno.Shared.LegacyModels.Models;

namespace Belneno.Shared.LegacyModels.Models.Audit
{
    /// <summary>
    /// Pairs a media id with a day-type code such as V or S, which Day and Serial read.
    /// </summary>
    public class MediaDayTypeModel
    {
        public int MediaId { get; set; }
        public string DayTypeCode { get; set; }
    }

    public abstract class DetailsBaseViewModel
    {
        /// <summary>
        /// This field is public and writable, so it can be replaced after construction. Every
        /// pass-through getter reads it; with the parameterless constructor it stays null, and
        /// those getters throw.
        /// </summary>
        public Circulation circulation; 

        private readonly Circulation previousCirculation;

        public int MediaId { get { return circulation.MediaId; } }

        /// <summary>
        /// The year comes from the end of the period, PeriodTo, not from its start.
        /// </summary>
        public int Year { get { return circulation.PeriodTo.Year; } }
        public Region Region { get; set; }

        public string PeriodName { get { return circulation.PeriodName; } }

        public string VariantName { get { return circulation.CirculationVariantName; } }

        private IList<MediaDayTypeModel> mediaDayTypes = new List<MediaDayTypeModel>();

        public string Day
        {
            get
            {
                var code = "";
                var mdt = mediaDayTypes.FirstOrDefault(x => x.MediaId == circulation.MediaId);
                if (mdt != null)
                {
                    // Codes other than *, V, S and H give an empty string, as does a media with no
                    // entry.
                    switch (mdt.DayTypeCode)
                    {
                        case "*":
                            code = "per utg dag";
                            break;
                        case "V":
                            code = "vardag";
                            break;
                        case "S":
                            code = "söndag";
                            break;
                        case "H":
                            code = "helgdag";
                            break;
                    }
                }

                return code;
            }
        }
        public int Serial
        {
            get
            {
                // 1. Vardag
                // 2. Söndag
                // 3. Helgdag
                // 4. Per utg dag
                // 5. Utgivningsdag för manuellt tillagd

                int serial = 0;
                var mdt = mediaDayTypes.FirstOrDefault(x => x.MediaId == circulation.MediaId);
                if (mdt != null)
                {
                    // Example: code S gives 2, an unrecognised code such as X gives 5, and no
                    // matching entry leaves 0.
                    switch (mdt.DayTypeCode)
                    {
                        case "V":
                            serial = 1;
                            break;
                        case "S":
                            serial = 2;
                            break;
                        case "H":
                            serial = 3;
                            break;
                        case "*":
                            serial = 4;
                            break;
                        default:
                            serial = 5;
                            break;
                    }
                }
                return serial;
            }
        }
        public int? Issues { get { return circulation.Issues;} }
        public string Note { get { return circulation.Note; } }
        /// <summary>
        /// Returns the numeric Value of the circulation object, not the object itself.
        /// </summary>
        public int? Circulation { get { return circulation.Value; } }
        /// <summary>
        /// Null when no previous circulation was given.
        /// </summary>
        public int? PreviousCirculation { get { return previousCirculation != null ? previousCirculation.Value : (int?)null; } }

        public string Comment { get; set; }

        public float? DegreeOfPayment { get { return circulation.DegreeOfPayment; } }

        protected DetailsBaseViewModel() { }

        /// <summary>
        /// Stores the caller's list by reference. Passing null makes Day and Serial throw
        /// ArgumentNullException from FirstOrDefault.
        /// </summary>
        protected DetailsBaseViewModel(Circulation circulation, Circulation previousCirculation, Region region, IList<MediaDayTypeModel> mediaDayTypes)
        {
            this.circulation = circulation;
            this.previousCirculation = previousCirculation;
            Region = region;
            this.mediaDayTypes = mediaDayTypes;
        }

        protected DetailsBaseViewModel(Circulation circulation, Circulation previousCirculation, Region region)
        {
            this.circulation = circulation;
            this.previousCirculation = previousCirculation;
            Region = region;
            this.mediaDayTypes = new List<MediaDayTypeModel>();
        }
    }
}
