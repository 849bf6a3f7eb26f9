/*
 * Prepares audit figures for display as label and value string pairs. The constructor stores
 * circulation, reach and coverage lists, sorting circulations and replacing null lists with empty
 * ones. Each read of the three list properties formats them anew with the sv-SE number format,
 * changed so its group separator is a plain space. Reach can gain region-level percentages when a
 * region id is set, and coverage values become percentages of the household count. Nothing is
 * cached, so every property read rebuilds its list.
 */
using Belneno.Shared.LegacyModels.Enums;
using Belneno.Shared.LegacyModels.Models.Audit;
using Belneno.Shared.LegacyModels.Models.Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Belneno.Shared.LegacyModels.Models.Basics
{
    public class AuditViewModel
    {
        /// <summary>
        /// Zero means no region, and Reach then leaves out its region rows.
        /// </summary>
        private int aRegionId;
        private readonly string municipalityName;
        private readonly IList<Circulation> circulations;
        private readonly IList<Coverage> coverage;
        private readonly IList<Coverage> coverageWeekday;
        private readonly IList<Belneno.Shared.LegacyModels.Models.Common.Reach> reach;
        private readonly IList<Belneno.Shared.LegacyModels.Models.Common.Reach> reachWeekday;
        private readonly decimal households;

        public AuditViewModel(int aRegionId, string municipalityName, IList<Circulation> circulations, IList<Coverage> coverage, IList<Belneno.Shared.LegacyModels.Models.Common.Reach> reach, decimal households, IList<Coverage> coverageWeekday, IList<Belneno.Shared.LegacyModels.Models.Common.Reach> reachWeekday)
        {
            this.aRegionId = aRegionId;
            this.municipalityName = municipalityName;
            // Circulations are sorted by CirculationVariant, so display order follows the variant
            // and not the caller's order. A null argument becomes an empty list here and in the
            // lines below, so the getters never need null checks.
            this.circulations = circulations == null ? new List<Circulation>() : circulations.OrderBy(x => x.CirculationVariant).ToList();
            this.coverage = coverage ?? new List<Coverage>();
            this.reach = reach ?? new List<Belneno.Shared.LegacyModels.Models.Common.Reach>();
            this.coverageWeekday = coverageWeekday ?? new List<Coverage>();
            this.reachWeekday = reachWeekday ?? new List<Belneno.Shared.LegacyModels.Models.Common.Reach>();
            this.households = households;
        }


        public string MunicipalityName => municipalityName;

        public IList<Tuple<string, string>> Circulations
        {
            get
            {
                // The getter edits a clone of the culture's number format, so the separator change
                // stays local to this call. Values are shown without decimals: 12345 becomes "12
                // 345", and a null Value shows as "0".
                var nfi = (NumberFormatInfo)CultureInfo.CreateSpecificCulture("sv-SE").NumberFormat.Clone();
                nfi.NumberGroupSeparator = " ";
                return circulations.Select(circulation => new Tuple<string, string>(circulation.FullName + " (per utg dag)", circulation.Value.GetValueOrDefault().ToString("n0", nfi))).ToList();
            }
        }

        public IList<Tuple<string, string>> Reach
        {
            get
            {
                NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.CreateSpecificCulture("sv-SE").NumberFormat.Clone();
                nfi.NumberGroupSeparator = " ";

                // Rows whose Percentage is zero or less are dropped, although the figure shown is
                // Value, not Percentage.
                var results = reach
                    .Where(x => x.Percentage > 0)
                    .Select(r => new Tuple<string, string>(r.FullName, r.Value.GetValueOrDefault().ToString("n0", nfi)))
                    .ToList();

                results.AddRange(
                    reachWeekday
                        .Where(x => x.Percentage > 0)
                        .Select(r => new Tuple<string, string>(r.FullName + " (vardag)", r.Value.GetValueOrDefault().ToString("n0", nfi)))
                        .ToList()
                );

                // Output order is general reach, then weekday reach, then region reach per survey,
                // then weekday region reach.
                if (aRegionId != 0)
                {
                    // For each reach entry, takes the region rows of its survey that match
                    // aRegionId, have the same media id and have a positive percentage. Several
                    // surveys can each add a row, labelled with the survey year.
                    var regionReaches = reach.SelectMany(z => z.Survey.RegionReaches.Where(r => r.Region.Id == aRegionId && r.Media.Id == z.Media.Id && r.Percentage > 0))
                        .ToList();
                    results.AddRange(regionReaches
                        .Select(r => new Tuple<string, string>("Räckvidd (utg. A-reg) " + r.Survey.Year, string.Format(CultureInfo.GetCultureInfo("sv-SE"), "{0:0.0}%", r.Percentage)))
                        .ToList());

                    var weekdayRegionReaches = reachWeekday.SelectMany(z => z.Survey.RegionReaches.Where(r => r.Region.Id == aRegionId && r.Media.Id == z.Media.Id && r.Percentage > 0))
                        .ToList();
                    results.AddRange(weekdayRegionReaches
                        .Select(r => new Tuple<string, string>("Räckvidd (utg. A-reg, vardag) " + r.Survey.Year, string.Format(CultureInfo.GetCultureInfo("sv-SE"), "{0:0.0}%", r.Percentage)))
                        .ToList());
                }

                return results;
            }
        }


        public IList<Tuple<string, string>> Coverage
        {
            get
            {
                // No share can be computed without households, and returning early avoids a
                // division by zero.
                if (households == 0m)
                {
                    return new List<Tuple<string, string>>();
                }

                NumberFormatInfo nfi = (NumberFormatInfo)CultureInfo.CreateSpecificCulture("sv-SE").NumberFormat.Clone();
                nfi.NumberGroupSeparator = " ";

                var results = coverage
                    .Where(x => x.Value > 0)
                    .Select(c => new Tuple<string, string>("Hushållstäckning % (utg.komm)", Math.Round(100m * Convert.ToDecimal(c.Value) / households, 1).ToString("n1", nfi) + "%"))
                    .ToList();

                results.AddRange(
                    coverageWeekday
                        .Where(x => x.Value > 0)
                        .Select(c => new Tuple<string, string>("Hushållstäckning % utg.komm (vardag)", Math.Round(100m * Convert.ToDecimal(c.Value) / households, 1).ToString("n1", nfi) + "%"))
                        .ToList()
                );

                return results;
            }
        }
    }
}
