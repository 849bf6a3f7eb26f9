/*
 * Holds an information table as pairs of type and text strings. AnyRows is false for a null or
 * empty list, so the view can skip the table.
 */
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Web.Models.ViewModels
{
    public class AdvertisingInformationVM
    {
        public IList<PrintAdInformationTableRow> AdInformationTableRows { get; set; }
        public bool AnyRows
        {
            get
            {
                return AdInformationTableRows?.Any() ?? false;
            }
        }
    }

    public class PrintAdInformationTableRow
	{
        public string InformationType { get; set; }

        public string Text { get; set; }
    }
}
