/*
 * View models for editorial schedules, each holding MediaId, Section, Region and Year. Booking
 * rules give booking, cancellation and material deadlines as a value, a unit and a time. Editions
 * give the same deadlines as named dates with a Manual flag.
 */
using System.Collections.Generic;

namespace Belneno.Shared.LegacyModels.Models.Advertising
{
    public class EditorialViewModel
    {
        /// <summary>
        /// Both lists start empty so entries can be added right away. The deadline objects inside
        /// rules and editions are not created and stay null until set.
        /// </summary>
        public EditorialViewModel()
        {
            BookingRules = new List<BookingRuleViewModel>();
            Editions = new List<EditionViewModel>();
        }
        public int MediaId { get; set; }
        public string Section { get; set; }
        public string Region { get; set; }
        public string Year { get; set; }
        public List<BookingRuleViewModel> BookingRules { get; set; }
        public List<EditionViewModel> Editions { get; set; }
    }

    public class BookingRuleViewModel
    {
        public string Position { get; set; }
        public string Days { get; set; }
        public TimeTypeItemViewModel BookingDay { get; set; }
        public TimeTypeItemViewModel CancellationDay { get; set; }
        public TimeTypeItemViewModel MaterialDay { get; set; }
    }

    public class TimeTypeItemViewModel
    {
        public int? Value { get; set; }
        public string Unit { get; set; }
        public string Time { get; set; }
    }

    public class EditionViewModel
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string DateName { get; set; }
        public DateTypeViewModel BookingDay { get; set; }
        public DateTypeViewModel CancellationDay { get; set; }
        public DateTypeViewModel MaterialDay { get; set; }
    }

    public class DateTypeViewModel
    {
        public string DateName { get; set; }
        public bool Manual { get; set; }
    }
}
