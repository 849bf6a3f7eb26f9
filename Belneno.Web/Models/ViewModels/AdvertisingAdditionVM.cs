/*
 * View model for a table of advertising additions and a separate list of media text rows, with
 * every value a ready-made string. AnyRows and AnyMediaRows return false for a null list as well
 * as an empty one.
 */
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Web.Models.ViewModels
{
    public class AdvertisingAdditionVM
    {
        public IList<AdvertisingAdditionTableRow> AdAdditionTableRows { get; set; }
        /// <summary>
        /// Lets a view decide whether to render the table without checking for null itself.
        /// </summary>
        public bool AnyRows
        {
            get
            {
                return AdAdditionTableRows?.Any() ?? false;
            }
        }

        public IList<AdvertisingAdditionMediaTableRow> AdAdditionMediaTableRows { get; set; }
        public bool AnyMediaRows
        {
            get
            {
                return AdAdditionMediaTableRows?.Any() ?? false;
            }
        }
    }

    public class AdvertisingAdditionTableRow
	{
        public string AdditionType { get; set; }

        public string MediaPosition { get; set; }

        public string Volume { get; set; }

        public string Information { get; set; }
    }

    public class AdvertisingAdditionMediaTableRow
	{
        public string Text { get; set; }

        public string TextTypeName { get; set; }
    }
}
