/*
 * Tabs of the advertising views; every member except None carries a Swedish Description that code
 * can read through reflection as its label.
 */
using System.ComponentModel;

namespace Belneno.Web.Enums;

public enum AdvertisingTabs
{
	None,
	[Description("Priser")]
	Prices,
	[Description("Rabatter")]
	Discounts,
	[Description("Pristillägg")]
	Additions,
	[Description("Annonsbilagepris")]
	Supplements,
	[Description("Utgivningsplan")]
	EditorialSchedule,
	[Description("Upplysningar")]
	Information
}
