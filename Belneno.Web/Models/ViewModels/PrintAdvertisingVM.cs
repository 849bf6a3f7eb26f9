/*
 * View model for the print advertising page. It holds the price lists, the id of the active list,
 * and one child view model per section. Tabs is worked out on every read from the active list's
 * comma-separated tab string, and it falls back to a single None tab.
 */
using Belneno.Shared.Models.Results;
using Belneno.Web.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Web.Models.ViewModels
{
    public class PrintAdvertisingVM
    {
        /// <summary>
        /// SupplementVM, References, Messages and the price list members stay null until they are
        /// assigned.
        /// </summary>
        public PrintAdvertisingVM()
        {
            EditorialVM = new EditorialVM();
            PriceVM = new PrintAdvertisingPriceVM();
            DiscountVM = new AdvertisingDiscountVM();
            AdditionVM = new AdvertisingAdditionVM();
            InformationVM = new AdvertisingInformationVM();
        }

        public List<ReferenceModel> References { get; set; }

        public string[] Messages { get; set; }

        /// <summary>
        /// Primarily sorted by name.
        /// </summary>
        public PrintAdOptionResultPriceList[] PriceLists { get; set; }

        /// <summary>
        /// [id] = name.
        /// </summary>
        public Dictionary<string, string> PriceListOptions { get; set; }

        /// <summary>
        /// Compared with each price list's Id as text, so by default only a list with Id 0 can be
        /// active.
        /// </summary>
        public string ActivePriceListId { get; set; } = "0";

        public IList<AdvertisingTabs> Tabs
		{
			get
			{
				if(AvailableTabs.Any())
				{
					return AvailableTabs
						.Select(x => Enum.TryParse(x, out AdvertisingTabs tab) ? tab : AdvertisingTabs.None)
						.ToList();
				}

				// Standard.
				return new List<AdvertisingTabs>() { AdvertisingTabs.None };
            }
		}

        private string[] AvailableTabs
        {
            get
            {
                // Keeps only price lists whose Id is a key in PriceListOptions, so that dictionary
                // must be set whenever PriceLists is. SingleOrDefault throws if two kept lists
                // match the active id. A missing match gives an empty array, and entries that do
                // not parse as AdvertisingTabs are dropped.
                return PriceLists?
                    .Where(x => PriceListOptions.ContainsKey(x.Id.ToString()))
                    .SingleOrDefault(x => x.Id.ToString() == ActivePriceListId)?
                    .AdvertisingTabsRaw
                    .Split(",")
                    .Where(x => Enum.TryParse<AdvertisingTabs>(x, out _))
                    .ToArray() ?? Array.Empty<string>();
            }
        }

        /// <summary>
        /// Editorial Production Information.
        /// </summary>
        public EditorialVM EditorialVM { get; set; }

        /// <summary>
        /// Prisinfo.
        /// </summary>
        public PrintAdvertisingPriceVM PriceVM { get; set; }

        /// <summary>
        /// Rabatter och bonusar.
        /// </summary>
        public AdvertisingDiscountVM DiscountVM { get; set; }

        /// <summary>
        /// Tillägg/påslag.
        /// </summary>
        public AdvertisingAdditionVM AdditionVM { get; set; }

        /// <summary>
        /// Bilagor.
        /// Represents the one and only advetising type - prerinted newspapers.
        /// </summary>
        public AdvertisingSupplementVM SupplementVM { get; set; }

        /// <summary>
        /// Bongkortsåtergaranti.
        /// </summary>
        public AdvertisingInformationVM InformationVM { get; set; }
    }
}
