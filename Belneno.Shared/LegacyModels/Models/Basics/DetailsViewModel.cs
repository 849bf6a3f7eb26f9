/*
 * Presents the details of one media item. Most derived properties read the wrapped Media and its
 * published categories and texts, and return null when Media is null; the rest are plain slots the
 * caller fills. Frequency prefers a stored text over a value built from the media's frequency
 * fields. PublishingDays turns seven weekday flags into a compact text with ranges. Each derived
 * value is recomputed on every read.
 */
using Belneno.Shared.LegacyModels.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using MediaModel = Belneno.Shared.LegacyModels.Models.Common.Media;
using MediaText = Belneno.Shared.LegacyModels.Models.Common.MediaText;

namespace Belneno.Shared.LegacyModels.Models.Basics
{
    
    public class DetailsViewModel : MediaBase
    {
        public MediaModel Media { get; set; }

        public CategoryViewModel DailyCategory { get; set; }

        public CategoryViewModel PeriodicalCategory { get; set; }

        /// <summary>
        /// Null when Media is null; otherwise true if any published category has this code under
        /// the category type code "MORG". The two members below work the same way with their own
        /// codes.
        /// </summary>
        public bool? MemberTU => this.Media?.PublishedMediaCategories.Any(x => x.Category.Code == "TU" && x.Category.CategoryType.Code == "MORG");


        public bool? MemberST => this.Media?.PublishedMediaCategories.Any(x => x.Category.Code == "SVTID" && x.Category.CategoryType.Code == "MORG");

        public bool? MemberGF => this.Media?.PublishedMediaCategories.Any(x => x.Category.Code == "GF" && x.Category.CategoryType.Code == "MORG");
        /// <summary>
        /// SingleOrDefault throws InvalidOperationException if more than one published text carries
        /// the code, so a media may hold at most one; if none matches, the result is null.
        /// </summary>
        public MediaText TargetMediaText => this.Media?.PublishedMediaTexts.SingleOrDefault(x => x.TextType.Code == "MK");

        public MediaText FrequencyText => this.Media?.PublishedMediaTexts.SingleOrDefault(x => x.TextType.Code == "UTFRE");

        [DisplayName("Utgivningsfrekvens")]public string Frequency
        {
            get
            {
                if (this.FrequencyText != null)
                {
                    return this.FrequencyText.Text;
                }

                if (this.Media != null)
                {
                    // All three parts are required. For example, Frequency 6 with unit name U and
                    // period unit name P gives "6 U/P".
                    if (this.Media.Frequency.HasValue && this.Media.FrequencyUnit != null && this.Media.FrequencyPeriodUnit != null)
                    {

                        return $"{this.Media.Frequency} {this.Media.FrequencyUnit.Name}/{this.Media.FrequencyPeriodUnit.Name}";
                    }
                }

                return null;
            }
        }

        [DisplayName("Utgivningsdagar")]
        public string PublishingDays
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                bool[] utgivningsdagar;

                if (this.Media == null)
                {
                    utgivningsdagar = new bool[0];
                }
                else
                {
                    // Only the exact string "1" counts as a publishing day; null or any other
                    // value means the day is not published.
                    utgivningsdagar = new bool[] {
                        this.Media.Monday == "1",
                        this.Media.Tuesday == "1",
                        this.Media.Wednesday == "1",
                        this.Media.Thursday == "1",
                        this.Media.Friday == "1",
                        this.Media.Saturday == "1",
                        this.Media.Sunday == "1",
                    };
                }

                var dagar = new[]
                {
                    "mån",
                    "tis",
                    "ons",
                    "tor",
                    "fre",
                    "lör",
                    "sön"
                };

                // determine from / to
                for (int i = 0; i < utgivningsdagar.Length; i++)
                {
                    if (utgivningsdagar[i])
                    {
                        // A day name is written when it starts a group (empty text or text ending
                        // in ", ") or ends one (last day, or the next day is off). Days inside a
                        // run are skipped, so a run prints only its two ends.
                        if (sb.Length == 0
                            || sb.ToString().EndsWith(", ")
                            || i + 1 == utgivningsdagar.Length || (i + 1 < utgivningsdagar.Length && !utgivningsdagar[i + 1])
                        )
                        {
                            sb.Append(dagar[i]);
                        }

                        // A following publishing day extends the run with a single "-"; otherwise
                        // the group is closed with ", ".
                        if (i + 1 < utgivningsdagar.Length && utgivningsdagar[i + 1])
                        {
                            if (!sb.ToString().EndsWith("-"))
                            {
                                sb.Append("-");
                            }
                        }
                        else
                        {
                            sb.Append(", ");
                        }
                    }
                }

                // Removes the trailing ", ". For example, Monday to Friday plus Sunday builds
                // "mån-fre, sön, " and returns "mån-fre, sön". Two adjacent days, Monday and
                // Tuesday, give "mån-tis". No days, or no Media, give an empty string.
                return sb.ToString().Trim().TrimEnd(',');
            }
        }

        public List<Belneno.Shared.LegacyModels.Models.Address.Person> Publishers { get; set; }

        public Picture CoverPicture { get; set; }

        public AuditViewModel Audit { get; set; }

        public List<MediaViewModel> InPackages { get; set; }

        public List<MediaViewModel> InMediaHouses { get; set; }

        public IList<Contact> Contacts { get; set; }

        public IList<SesameItem> SesameSpending { get; set; }

        public IList<SesameItem> SesameInterests { get; set; }
    }
}
