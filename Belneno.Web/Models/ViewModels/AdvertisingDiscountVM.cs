/*
 * View model for a table of advertising discounts and a separate list of media text rows, with
 * every value a ready-made string. AnyRows and AnyMediaRows return false for a null list as well
 * as an empty one.
 */
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Web.Models.ViewModels
{
    public class AdvertisingDiscountVM
    {
        public IList<AdvertisingDiscountTableRow> AdDiscountTableRows { get; set; }
        /// <summary>
        /// Lets a view decide whether to render the table without checking for null itself.
        /// </summary>
        public bool AnyRows
        {
            get
            {
                return AdDiscountTableRows?.Any() ?? false;
            }
        }

        public IList<AdvertisingDiscountMediaTableRow> AdDiscountMediaTableRows { get; set; }
        public bool AnyMediaRows
        {
            get
            {
                return AdDiscountMediaTableRows?.Any() ?? false;
            }
        }
    }

    public class AdvertisingDiscountTableRow
	{
        public string DiscountType { get; set; }

        public string Discount { get; set; }

        public string MediaPosition { get; set; }

        public string Information { get; set; }
    }

    public class AdvertisingDiscountMediaTableRow
	{
        public string Text { get; set; }

        public string TextTypeName { get; set; }
    }
}
