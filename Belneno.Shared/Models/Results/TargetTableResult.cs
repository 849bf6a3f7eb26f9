/*
 * Describes a titled table of target rows with Ip and Population counts. Each row names a media
 * item, its platform and time, and holds its cell text as a string array next to a numeric sort
 * value.
 */
using Belneno.Shared.Enums;
using System.Collections.Generic;

namespace Belneno.Shared.Models.Results
{
    public class TargetTableResult
    {
        public string Title { get; set; }
        public int Ip { get; set; }
        public int Population { get; set; }
        public IList<TargetRowResult> TargetRows { get; set; }
    }

    public class TargetRowResult
    {
        public int? MediaId { get; set; }
        public int Index { get; set; }
        public bool IsGoldStandard { get; set; }
        public string MediaName { get; set; }
        public string MediaUrl { get; set; }
        public PlatformTypes PlatformType { get; set; }
        public string Time { get; set; }
        public string[] ColumnValues { get; set; }
        public double SortValue { get; set; }
    }
}
