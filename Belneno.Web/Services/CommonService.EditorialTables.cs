/*
 * Fills an editorial view model with two tables from the catalog editorial endpoint. Booking rules
 * become booking rows and editions become release rows, each keeping selected fields and reducing
 * every day object to a single value.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Shared.LegacyModels.Models.Advertising;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;

namespace Belneno.Web.Services
{
    public partial class CommonService : ServiceBase, ICommonService
    {

        public async Task LoadEditorialTables(EditorialVM vm, OverviewBodyRequest request)
        {
            // A schedule id of 0 skips the request, so both row lists keep whatever values they
            // already had.
            if (vm.EditorialScheduleId != 0)
            {
                string qs = request?.ObjectAsQueryString();
                string EDITORIALS_URL = "https://catalog.example/Advertising/Print/Editorial";
                // A null request gives a null query string, which interpolates as empty, so an id
                // of 42 with no request yields .../Editorial/42.
                string url = $"{EDITORIALS_URL}/{vm.EditorialScheduleId}{qs}";
                // If the call returns null or lacks a section, the matching row list is set to
                // null rather than to an empty list.
                var result = await this.api.GetData<EditorialViewModel>(url, false);

                //Booking rule
                vm.BookingTableRows = result?.BookingRules?.Select(x => new BookingTableRow
                {
                    BookingDay = x.BookingDay?.Value,
                    CancellationDay = x.CancellationDay?.Value,
                    Days = x.Days,
                    MaterialDay = x.MaterialDay?.Value,
                    Position = x.Position
                }).ToList();

                //Release
                vm.ReleaseTableRows = result?.Editions?.Select(x => new ReleaseTableRow
                {
                    BookingDay = x.BookingDay?.DateName,
                    CancellationDay = x.CancellationDay?.DateName,
                    DateName = x.DateName,
                    Name = x.Name,
                    Number = x.Number,
                    MaterialDay = x.MaterialDay?.DateName,
                }).ToList();
            }
        }


    }
}
