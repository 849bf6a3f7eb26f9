using System;
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Web.Models.ViewModels
{
    public class PrintAdvertisingPriceVM
    {
        public IList<PrintAdPriceGroup> AdPriceGroups { get; set; }
		/// <summary>
		/// Null and empty both read as false, so views need no separate null check.
		/// </summary>
		public bool AnyAdPriceGroups
		{
            get
            {
                return AdPriceGroups?.Any() ?? false;
            }
		}

        /// <summary>
        /// Each level checks the one above first, so a null group list never reaches the
        /// SelectMany.
        /// </summary>
        public bool AnyAdPriceTables
		{
            get
            {
                if(AnyAdPriceGroups)
				{
                    return AdPriceGroups.Any(x => x.AnyTables);
				}

                return false;
			}
		}

        /// <summary>
        /// Groups whose AdPriceTables is null are skipped, since SelectMany would throw on a null table
        /// list.
        /// </summary>
        public bool AnyAdPriceTableRows
		{
            get
            {
                if(AnyAdPriceTables)
				{
                    return AdPriceGroups
                        .SelectMany(x => x.AdPriceTables ?? Enumerable.Empty<PrintAdPriceTable>())
                        .Any(x => x.AnyRows);
				}

                return false;
			}
		}
    }

    public class PrintAdPriceGroup
	{
        public string Title { get; set; }

        public IList<PrintAdPriceTable> AdPriceTables { get; set; }

        public bool AnyTables
		{
            get
            {
                return AdPriceTables?.Any() ?? false;
            }
		}
        /// <summary>
        /// Throws if AdPriceTables is null; check AnyTables first.
        /// </summary>
        public bool IsMultipleTables => AdPriceTables.Count > 1;
    }

    public class PrintAdPriceTable
	{
        public string Title { get; set; }

		public IList<PrintAdPriceTableRow> AdPriceTableRows { get; set; }
		public bool AnyRows
		{
			get
			{
				return AdPriceTableRows?.Any() ?? false;
			}
		}
	}

    public class PrintAdPriceTableRow
	{
        public string ShortName { get; set; }

		/// <summary>
		/// The game here is that the names of these IAB-formats does not always follow
		/// the decided standard, thus it differs between newspapers and what to count
		/// as an IAB-format or not.
		/// 
		/// To fix it, we list here what we should use as a common base, and then check
		/// each piece of format name if it contains any of those.
		/// </summary>
        public bool IsIAB
        {
            get
            {
                if (Name == null)
                    return false;

                // A plain substring match, so any name containing one of the listed sizes counts
                // as IAB.
                foreach (var iabName in Constants.IABConstants.Sizes)
                {
                    if (Name.Contains(iabName))
                        return true;
                }

                return false;
            }
        }

        public string Name { get; set; }
        /// <summary>
        /// Strips the short name, brackets and "mm". A null or empty ShortName leaves Name as is before the rest.
        /// </summary>
        public string FormattedFormat => (string.IsNullOrEmpty(ShortName) ? Name : Name?.Replace(ShortName, ""))?.Replace('(', ' ').Replace(')', ' ').Replace("mm", "").Trim();
        /// <summary>
        /// Removes " x " so a format such as "250 x 380" sorts as 250380; anything not fully
        /// numeric sorts as 0.
        /// </summary>
        public long SortFormat
        {
            get
            {
                if(!long.TryParse(FormattedFormat?.Replace(" x ", "").Trim(), out var size))
                {
                    return 0;
                }

                return size;
            }
        }
        public string Weekdays { get; set; }
        public decimal? Price { get; set; }

        /// <summary>
        /// A null price formats as an empty string.
        /// </summary>
        public string FormattedPrice => string.Format("{0:n0}", Price);
    }
}
