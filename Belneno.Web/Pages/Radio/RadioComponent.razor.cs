/*
 * Defines a fixed catalogue of seven radio measures that a derived Razor page can offer as
 * choices. Each RadioFilter pairs a numeric ID and a display label with settings that name two
 * StationTargetRowResult columns, a measure and its delta counterpart, plus one sort key selector
 * for each. OnInitialized builds the list once per component instance. The two lookup helpers
 * translate between label and ID in either direction, so they can only be called once that list
 * exists.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using Belneno.Shared.Models.Radio.Results;
using System.Linq;

namespace Belneno.Web.Pages.Radio
{
    /// <summary>
    /// Describes which StationTargetRowResult properties a filter shows: FieldName1 is the measure
    /// and FieldName2 its matching delta column, both captured with nameof so a property rename
    /// breaks the build instead of silently going stale.
    /// </summary>
    public class RadioFilterSettings
    {
        public string FieldName1 { get; set; }
        public string FieldName2 { get; set; }
        /// <summary>
        /// Set true on the entries whose fields are the Pct and Share columns and false on the
        /// count and minute columns.
        /// </summary>
        public bool NeedFormat { get; set; }
        /// <summary>
        /// Key selectors for the same two columns as FieldName1 and FieldName2, typed as object so
        /// that one signature covers every property.
        /// </summary>
        public Func<StationTargetRowResult, object> OrderByFunc1 { get; set; }
        public Func<StationTargetRowResult, object> OrderByFunc2 { get; set; }
    }



    /// <summary>
    /// A selectable entry: ID is the value a caller stores and Name is the label shown and matched
    /// by GetFilterIdByName.
    /// </summary>
    public class RadioFilter
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public RadioFilterSettings RadioFilterSettings { get; set; }

    }

    public class RadioComponent : ComponentBase
    {
        /// <summary>
        /// Null until OnInitialized runs; after that it holds seven entries in ID order 1 to 7,
        /// each with a distinct ID and a distinct name.
        /// </summary>
        protected List<RadioFilter> filters;

        /// <summary>
        /// Rebuilds the whole list on each initialization, so any entries a derived class adds or
        /// changes beforehand are overwritten.
        /// </summary>
        protected override void OnInitialized()
        {
            filters = new List<RadioFilter>()
            {
                new RadioFilter
                {
                    // IDs are hand-numbered and the lookups return the first match, so a duplicate
                    // ID or name would hide the later entry.
                    ID = 1,
                    Name = "Daglig rv %",
                    RadioFilterSettings = new RadioFilterSettings
                    {
                        FieldName1 = nameof(StationTargetRowResult.ReachDayPct),
                        FieldName2 = nameof(StationTargetRowResult.ReachDayPctDelta),
                        NeedFormat = true,
                        OrderByFunc1 = (item) => item.ReachDayPct,
                        OrderByFunc2 = (item) => item.ReachDayPctDelta
                    }
                },
                new RadioFilter
                {
                    ID = 2,
                    Name = "Daglig rv 000",
                    RadioFilterSettings = new RadioFilterSettings
                    {
                        FieldName1 = nameof(StationTargetRowResult.ReachDay),
                        FieldName2 = nameof(StationTargetRowResult.ReachDayDelta),
                        NeedFormat = false,
                        OrderByFunc1 = (item) => item.ReachDay,
                        OrderByFunc2 = (item) => item.ReachDayDelta
                    }
                },
                new RadioFilter
                {
                    ID = 3,
                    Name = "Vecko rv %",
                    RadioFilterSettings = new RadioFilterSettings
                    {
                        FieldName1 = nameof(StationTargetRowResult.ReachWeekPct),
                        FieldName2 = nameof(StationTargetRowResult.ReachWeekDayPctDelta),
                        NeedFormat = true,
                        OrderByFunc1 = (item) => item.ReachWeekPct,
                        OrderByFunc2 = (item) => item.ReachWeekDayPctDelta
                    }
                },
                new RadioFilter
                {
                    ID = 4,
                    Name = "Lyssnartid lyssnare (minuter)",
                    RadioFilterSettings = new RadioFilterSettings
                    {
                        FieldName1 = nameof(StationTargetRowResult.MinutesByListeners),
                        FieldName2 = nameof(StationTargetRowResult.MinutesByListenersDelta),
                        NeedFormat = false,
                        OrderByFunc1 = (item) => item.MinutesByListeners,
                        OrderByFunc2 = (item) => item.MinutesByListenersDelta
                    }
                },
                new RadioFilter
                {
                    ID = 5,
                    Name = "Lyssnartid Alla",
                    RadioFilterSettings = new RadioFilterSettings
                    {
                        FieldName1 = nameof(StationTargetRowResult.MinutesByAll),
                        FieldName2 = nameof(StationTargetRowResult.MinutesByAllDelta),
                        NeedFormat = false,
                        OrderByFunc1 = (item) => item.MinutesByAll,
                        OrderByFunc2 = (item) => item.MinutesByAllDelta
                    }
                },
                new RadioFilter
                {
                    ID = 6,
                    Name = "Marknadsandel Total",
                    RadioFilterSettings = new RadioFilterSettings
                    {
                        FieldName1 = nameof(StationTargetRowResult.ShareTotal),
                        FieldName2 = nameof(StationTargetRowResult.ShareTotalDelta),
                        NeedFormat = true,
                        OrderByFunc1 = (item) => item.ShareTotal,
                        OrderByFunc2 = (item) => item.ShareTotalDelta
                    }
                },
                new RadioFilter
                {
                    ID = 7,
                    Name = "Marknadsandel KR",
                    RadioFilterSettings = new RadioFilterSettings
                    {
                        FieldName1 = nameof(StationTargetRowResult.ShareCommercial),
                        FieldName2 = nameof(StationTargetRowResult.ShareCommercialDelta),
                        NeedFormat = true,
                        OrderByFunc1 = (item) => item.ShareCommercial,
                        OrderByFunc2 = (item) => item.ShareCommercialDelta
                    }
                }
            };
        }


        /// <summary>
        /// Matches the label ignoring case with ordinal rules and returns -1 when nothing matches;
        /// for example "daglig RV %" gives 1, while an unknown or null name gives -1.
        /// </summary>
        protected int GetFilterIdByName(string name) { return filters.FirstOrDefault(f => f.Name.Equals(name, StringComparison.OrdinalIgnoreCase))?.ID ?? -1; }

        /// <summary>
        /// Returns the label of the first entry with this ID, or null when none exists; for example
        /// 4 gives "Lyssnartid lyssnare (minuter)" and 8 gives null.
        /// </summary>
        protected string GetFilterNameById(int id) { return filters.FirstOrDefault(f => f.ID == id)?.Name; }
    }
}
