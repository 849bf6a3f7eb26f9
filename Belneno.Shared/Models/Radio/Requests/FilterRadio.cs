/*
 * Names one item by Id, with an optional week range and year range whose ends are each nullable.
 */
using System;

namespace Belneno.Shared.Models.Radio.Requests
{
    public class FilterRadio
    {
        public Guid Id { get; set; }
        public int? FromWeek { get; set; }
        public int? ToWeek { get; set; }
        public int? FromYear { get; set; }
        public int? ToYear { get; set; }
    }
}
