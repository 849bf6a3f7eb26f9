/*
 * View model for the supplement table. Each row has paper and supplement type names, a
 * description, a maximum weight and an array of price tiers. The display text is built each time
 * it is read: FormattedMaxWeight adds a gram unit, and Brief puts a tier's price, units and
 * quantity range on one line.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Belneno.Web.Models.ViewModels
{
    public class AdvertisingSupplementVM
    {
        public IList<AdvertisingSupplementTableRow> AdSupplementTableRows { get; set; }
        public bool AnyRows
		{
            get
            {
                return AdSupplementTableRows?.Any() ?? false;
            }
		}
    }

    public class AdvertisingSupplementTableRow
	{
        /// <summary>
        /// Pappersformat Systemområden List
        /// </summary>
        public string PaperTypeName { get; set; }

        /// <summary>
        /// Pappersformat Huvudområden List
        /// </summary>
        public string SupplementTypeName { get; set; }

		/// <summary>
		/// Representerar en lista med alla prisnivåer som finns tillgängliga för utgåvan.
		/// </summary>
		public SupplementPrice[] Price { get; set; }

        /// <summary>
        /// Bilagebeskrivning
        /// </summary>
        public string Text { get; set; }

        public string MaxWeight { get; set; }
        /// <summary>
        /// A null or empty MaxWeight gives an empty string, so no bare unit is shown; "250" becomes
        /// "250 gram".
        /// </summary>
        public string FormattedMaxWeight
        {
            get
            {
                if (string.IsNullOrEmpty(MaxWeight)) return string.Empty;

                return MaxWeight + " gram";
            }
        }
    }

    public class SupplementPrice
	{
        public string QuantityUnitName { get; set; }
        public string PriceUnitName { get; set; }
        public string CurrencyUnitName { get; set; }

        public string Price { get; set; }
        public string QuantityFrom { get; set; }
        public string QuantityTo { get; set; }
        /// <summary>
        /// Only null counts as missing. The price text is added when Price is set, then at most one
        /// quantity form, checked in this order: both ends, lower end only, upper end only. Price
        /// "500", currency "kr", price unit "st", from "1", to "10" and quantity unit "ex" give
        /// "500 kr st (1 - 10 ex)". With Price null the result starts with a space, and with
        /// everything null it is empty.
        /// </summary>
        public string Brief
		{
            get
			{
                var str = new StringBuilder();

                if(Price != null)
				{
                    _ = str.Append(Price).Append(" ").Append(CurrencyUnitName).Append(" ").Append(PriceUnitName);
				}

                if(QuantityFrom != null && QuantityTo != null)
				{
                    _ = str.Append(" (").Append(QuantityFrom).Append(" - ").Append(QuantityTo).Append(" ").Append(QuantityUnitName).Append(")");
				}
                else if(QuantityFrom != null)
				{
                    _ = str.Append(" (fr.o.m ").Append(QuantityFrom).Append(" ").Append(QuantityUnitName).Append(")");
				}
                else if(QuantityTo != null)
				{
                    _ = str.Append(" (t.o.m ").Append(QuantityTo).Append(" ").Append(QuantityUnitName).Append(")");
				}

                return str.ToString();
            }
		}
    }
}
