/*
 * Builds the view models for the print and digital advertising price pages by calling a price-list
 * API through IApiHandler and reshaping each JSON result into table rows. GetPrintAdvertisingVM
 * and GetDigitalAdvertisingVM first fetch the overview for the requested media and platform. They
 * take the first price list's media id to load information texts and editorial schedules in
 * parallel, and turn the price lists into date options that choose the active price list.
 * LoadAdvertisingVMs then fetches prices, discounts, additions and, for print, supplements for
 * that active id concurrently. Each task writes into a different property of the shared view
 * model.
 */
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Extensions;
using Belneno.Web.Models.ViewModels;
using System.Text;

namespace Belneno.Web.Services
{
    /// <summary>
    /// Holds no state of its own between calls; every public method builds fresh view models from
    /// the injected services.
    /// </summary>
    public class AdvertisingService : IAdvertisingService
    {
        /// <summary>
        /// Supplies the editorial schedules and the editorial tables, which are filled in alongside
        /// the advertising data.
        /// </summary>
        private readonly ICommonService common;
        private readonly IApiHandler api;
        public AdvertisingService(ICommonService common, IApiHandler api)
        {
            this.common = common;
            this.api = api;
        }

        /// <summary>
        /// Order matters: the overview must arrive before the media id and the active price list id
        /// exist. LoadAdvertisingVMs reads ActivePriceListId, so it can only start after the
        /// options are built.
        /// </summary>
        public async Task<PrintAdvertisingVM> GetPrintAdvertisingVM(OverviewBodyRequest request)
        {
            PrintAdOverviewResult result = new PrintAdOverviewResult();
            PrintAdvertisingVM printAdvertisingVM = new PrintAdvertisingVM();

            result = await GetAdOverviewModel(request);

            // HÄMTA TILL DEN SOM HAR INFORMATION OCH REDAKTIONELLT
            var mediaId = result?.PriceLists?.FirstOrDefault()?.MediaId ?? 0;
            if (mediaId != 0)
            {
                var informationReq = GetPrintAdInformationVM(request, mediaId);
                var editorialReq = common.GetEditorialSchedules(mediaId, request);

                // VÄNTA BÅDA
                await Task.WhenAll(informationReq, editorialReq);

                printAdvertisingVM.InformationVM = await informationReq;
                printAdvertisingVM.EditorialVM = await editorialReq;
            }
            printAdvertisingVM.PriceLists = result?.PriceLists;

            // Maps each price list id to its ValidFrom date, shifted one day forward and formatted
            // as yyyy-MM-dd in UTC, since FromUnixTimeMilliseconds yields a zero offset. Entries
            // whose ValidFrom yields no long are left out. For example, 0 ms becomes the epoch day
            // plus one. Two lists sharing an Id would make ToDictionary throw.
            printAdvertisingVM.PriceListOptions = result?.PriceLists?
                .Where(x => x.ValidFrom.ExtractLong() != null)
                .ToDictionary(
                    x => x.Id.ToString(),
                    x =>
                    {
                        var date = DateTimeOffset.FromUnixTimeMilliseconds(x.ValidFrom.ExtractLong()!.Value);
                        date = date.AddDays(1);
                        return date.ToString("yyyy-MM-dd");
                    }
                );
            // The first entry becomes the active list. On an empty dictionary FirstOrDefault
            // returns a default pair whose Key is null, and a null dictionary gives null too, so
            // both fall back to "0".
            printAdvertisingVM.ActivePriceListId = printAdvertisingVM.PriceListOptions?.FirstOrDefault().Key ?? "0";
            printAdvertisingVM.References = result?.References?.ToList();

            // EditorialVM may still be unset here when no media id was found; it is passed as is.
            var editorialTablesReq = common.LoadEditorialTables(printAdvertisingVM.EditorialVM, request);
            var advertisingVMsReq = LoadAdvertisingVMs(printAdvertisingVM);
            await Task.WhenAll(editorialTablesReq, advertisingVMsReq);

            return printAdvertisingVM;
        }

        /// <summary>
        /// Follows the same steps as the print variant, but copies Messages instead of References.
        /// Its LoadAdvertisingVMs overload skips the price calls when no active list was found.
        /// </summary>
        public async Task<DigitalAdvertisingVM> GetDigitalAdvertisingVM(OverviewBodyRequest request)
        {
            PrintAdOverviewResult result = new PrintAdOverviewResult();
            DigitalAdvertisingVM digitalAdvertisingVM = new DigitalAdvertisingVM();

            result = await GetAdOverviewModel(request);

            // HÄMTA TILL DEN SOM HAR INFORMATION OCH REDAKTIONELLT
            var mediaId = result?.PriceLists?.FirstOrDefault()?.MediaId ?? 0;
            if (mediaId != 0)
            {
                var informationReq = GetPrintAdInformationVM(request, mediaId);
                var editorialReq = common.GetEditorialSchedules(mediaId, request);

                // VÄNTA BÅDA
                await Task.WhenAll(informationReq, editorialReq);

                digitalAdvertisingVM.InformationVM = await informationReq;
                digitalAdvertisingVM.EditorialVM = await editorialReq;
            }
            digitalAdvertisingVM.PriceLists = result?.PriceLists;

            digitalAdvertisingVM.PriceListOptions = result?.PriceLists?
                .Where(x => x.ValidFrom.ExtractLong() != null)
                .ToDictionary(
                    x => x.Id.ToString(),
                    x =>
                    {
                        var date = DateTimeOffset.FromUnixTimeMilliseconds(x.ValidFrom.ExtractLong()!.Value);
                        date = date.AddDays(1);
                        return date.ToString("yyyy-MM-dd");
                    }
                );
            digitalAdvertisingVM.ActivePriceListId = digitalAdvertisingVM.PriceListOptions?.FirstOrDefault().Key ?? "0";
            // Unlike the lines around it, this reads result without a null-conditional.
            digitalAdvertisingVM.Messages = result.Messages;

            var editorialTablesReq = common.LoadEditorialTables(digitalAdvertisingVM.EditorialVM, request);
            var advertisingVMsReq = LoadAdvertisingVMs(digitalAdvertisingVM);
            await Task.WhenAll(editorialTablesReq, advertisingVMsReq);

            return digitalAdvertisingVM;
        }

        /// <summary>
        /// The four calls hit separate endpoints with the same id and run concurrently. Each result
        /// lands in its own property, so the order of the assignments does not matter.
        /// </summary>
        public async Task LoadAdvertisingVMs(PrintAdvertisingVM model)
        {
            var priceListId = model.ActivePriceListId;

            var priceRequest = GetPrintAdPriceVM(priceListId);
            var discountRequest = GetPrintAdDiscountVM(priceListId);
            var additionRequest = GetPrintAdAdditionVM(priceListId);
            var supplementRequest = GetPrintAdSupplementVM(priceListId);
            await Task.WhenAll(priceRequest, discountRequest, additionRequest, supplementRequest);

            model.PriceVM = await priceRequest;
            model.DiscountVM = await discountRequest;
            model.AdditionVM = await additionRequest;
            model.SupplementVM = await supplementRequest;
        }

        public async Task LoadAdvertisingVMs(DigitalAdvertisingVM model)
        {
            var priceListId = model.ActivePriceListId;
            // "0" is the fallback ActivePriceListId set when no price list option had a usable
            // ValidFrom.
            if (priceListId == "0") return; // Om inget finns att lista så kan vi inte göra mer
            var priceRequest = GetDigitalAdPriceVM(priceListId);
            var discountRequest = GetPrintAdDiscountVM(priceListId);
            var additionRequest = GetPrintAdAdditionVM(priceListId);
            await Task.WhenAll(priceRequest, discountRequest, additionRequest);

            model.PriceVM = await priceRequest;
            model.DiscountVM = await discountRequest;
            model.AdditionVM = await additionRequest;
        }

        public async Task<PrintAdvertisingPriceVM> GetPrintAdPriceVM(string priceListId)
        {
            return await GetPrintAdPriceModel(priceListId);
        }

        public async Task<DigitalAdvertisingPriceVM> GetDigitalAdPriceVM(string priceListId)
        {
            return await GetDigitalAdPriceModel(priceListId);
        }

        public async Task<AdvertisingDiscountVM> GetPrintAdDiscountVM(string priceListId)
        {
            return await GetPrintAdDiscountModel(priceListId);
        }

        public async Task<AdvertisingAdditionVM> GetPrintAdAdditionVM(string priceListId)
        {
            return await GetPrintAdAdditionModel(priceListId);
        }
        public async Task<AdvertisingSupplementVM> GetPrintAdSupplementVM(string priceListId)
        {
            return await GetPrintAdSupplementModel(priceListId);
        }
        /// <summary>
        /// The request argument is passed through, but only mediaId reaches the URL built further
        /// down.
        /// </summary>
        public async Task<AdvertisingInformationVM> GetPrintAdInformationVM(OverviewBodyRequest request, int mediaId)
        {
            return await GetPrintAdInformationModel(request, mediaId);
        }

        /// <summary>
        /// Builds a relative path from the two request fields, for example MediaFriendly "abc" and
        /// MediaPlatform "print" give "prices/abc/print". A null field interpolates as an empty
        /// segment. The result object created first is never read; the API result is returned
        /// directly.
        /// </summary>
        private async Task<PrintAdOverviewResult> GetAdOverviewModel(OverviewBodyRequest request)
        {
            PrintAdOverviewResult printAdOverviewResult = new PrintAdOverviewResult();
            var mediaFriendlyName = request.MediaFriendly;
            var platform = request.MediaPlatform;
            var url = new StringBuilder()
                .Append("prices")
                .Append($"/{mediaFriendlyName}")
                .Append($"/{platform}")
                .ToString();
            return await api.GetData<PrintAdOverviewResult>(url, false);

        }

        /// <summary>
        /// Groups prices first by media position, then by price variant, and resolves each id to a
        /// display name from the lookup lists in the same response. SingleOrDefault throws if a
        /// lookup list holds two entries with the same id. A null MediaPositionId is looked up as
        /// 0, and an unmatched position gets a fixed fallback title.
        /// </summary>
        private async Task<PrintAdvertisingPriceVM> GetPrintAdPriceModel(string priceListId)
        {
            PrintAdPriceResult result = new PrintAdPriceResult();
            PrintAdvertisingPriceVM printAdPriceVM = new PrintAdvertisingPriceVM();
            var url = $"https://pricelist-api.example/Advertising/Print/Prices/" + $"{priceListId}";
            result = await api.GetData<PrintAdPriceResult>(url, false);

            printAdPriceVM.AdPriceGroups = result.Prices?.GroupBy(x => x.MediaPositionId, 
                (MediaPositionId, groupPrices) => new PrintAdPriceGroup
                {
                    Title = result.MediaPositions.SingleOrDefault(mp => mp.Id == MediaPositionId.GetValueOrDefault())?.Name ?? "Okänd gruppering",
                    AdPriceTables = groupPrices?.GroupBy(y => y.PriceVariantId,
                        (priceVariantId, tablePrices) => new PrintAdPriceTable
                        {
                            Title = result.PriceVariants?
                                .SingleOrDefault(pv => pv.Id == priceVariantId)?
                                .Name,
                            AdPriceTableRows = tablePrices.Select(p =>
                            {
                                // A price whose format id has no match still yields a row, with
                                // null ShortName and Name.
                                var mediaFormat = result.MediaFormats?
                                    .SingleOrDefault(mf => mf.Id == p.MediaFormatId);
                                return new PrintAdPriceTableRow
                                {
                                    ShortName = mediaFormat?.ShortName,
                                    Name = mediaFormat?.Name,
                                    Weekdays = p.Weekdays,
                                    Price = p.Amount
                                };
                            }).ToList()
                        }).ToList()
                }).ToList();

            return printAdPriceVM;
        }

        /// <summary>
        /// Same grouping as the print price model, keyed on media section instead of position.
        /// Within one variant table, prices sharing a MediaFormatId are merged into a single row
        /// carrying a second amount.
        /// </summary>
        private async Task<DigitalAdvertisingPriceVM> GetDigitalAdPriceModel(string priceListId)
        {
            PrintAdPriceResult result = new PrintAdPriceResult();
            DigitalAdvertisingPriceVM digitalAdPriceVM = new DigitalAdvertisingPriceVM();
            var url = $"https://pricelist-api.example/Advertising/Digital/Prices/" + $"{priceListId}";
            result = await api.GetData<PrintAdPriceResult>(url, false);

            digitalAdPriceVM.AdPriceGroups = result.Prices?.GroupBy(x => x.MediaSectionId,
                (MediaSectionId, groupPrices) => new DigitalAdPriceGroup
                {
                    Title = result.MediaSections.SingleOrDefault(mp => mp.Id == MediaSectionId.GetValueOrDefault())?.Name ?? "Okänd gruppering",
                    AdPriceTables = groupPrices?.GroupBy(y => y.PriceVariantId,
                        (priceVariantId, tablePrices) => new DigitalAdPriceTable
                        {
                            AdPriceTableRows = tablePrices?.Select(p =>
                            {
                                var mediaFormat = result.MediaFormats?
                                    .SingleOrDefault(mf => mf.Id == p.MediaFormatId);
                                // Picks the first other price with the same format. Only the price
                                // with the lower Id is kept. With Ids 5 and 9, price 5 becomes a
                                // row with AltPrice taken from 9, while 9 returns null and is
                                // filtered out below. With three matches (3, 5, 9), only 3
                                // survives.
                                var altPrice = tablePrices?.FirstOrDefault(x => x.Id != p.Id && x.MediaFormatId == p.MediaFormatId);
                                if (altPrice != null && p.Id > altPrice.Id)
                                {
                                    return null;
                                }
                                return new DigitalAdPriceTableRow
                                {
                                    ShortName = mediaFormat?.ShortName,
                                    Name = mediaFormat?.Name,
                                    Price = p.Amount,
                                    AltPrice = altPrice?.Amount,
                                    AmountUnitName = p.AmountUnitName
                                };
                            })?.Where(x => x != null).ToList()
                        }).ToList()
                }).ToList();

            return digitalAdPriceVM;
        }

        /// <summary>
        /// Each discount becomes one row with its type name, brief, position name and text. The
        /// media texts form a second, separate table.
        /// </summary>
        private async Task<AdvertisingDiscountVM> GetPrintAdDiscountModel(string priceListId)
        {
            PrintAdDiscountResult result = new PrintAdDiscountResult();
            AdvertisingDiscountVM printAdDiscountVM = new AdvertisingDiscountVM();
            var url = $"https://pricelist-api.example/Advertising/Print/Discounts/" + $"{priceListId}";
            result = await api.GetData<PrintAdDiscountResult>(url, false);

            printAdDiscountVM.AdDiscountTableRows = result?.Discounts?.Select(x => new AdvertisingDiscountTableRow
            {
                DiscountType = x.DiscountTypeName,
                Discount = x.Brief,
                MediaPosition = x.MediaPosition?.Name,
                Information = x.Text
            }).ToList();

            printAdDiscountVM.AdDiscountMediaTableRows = result?.MediaTexts?.Select(x => new AdvertisingDiscountMediaTableRow
            {
                Text = x.Text,
                TextTypeName = x.TextTypeName,
            }).ToList();
            return printAdDiscountVM;
        }

        /// <summary>
        /// Volume shows only the Brief of the first addition in each group; a group with no
        /// additions leaves it null.
        /// </summary>
        private async Task<AdvertisingAdditionVM> GetPrintAdAdditionModel(string priceListId)
        {
            PrintAdAdditionResult result = new PrintAdAdditionResult();
            AdvertisingAdditionVM printAdAdditionVM = new AdvertisingAdditionVM();
            var url = $"https://pricelist-api.example/Advertising/Print/Additions/" + $"{priceListId}";
            result = await api.GetData<PrintAdAdditionResult>(url, false);

            printAdAdditionVM.AdAdditionTableRows = result?.AdditionGroups?.Select(x => new AdvertisingAdditionTableRow
            {
                AdditionType = x.AdditionType?.Name,
                Volume = x.Additions.FirstOrDefault()?.Brief,
                MediaPosition = x.MediaPosition?.Name,
                Information = x.Text
            }).ToList();

            printAdAdditionVM.AdAdditionMediaTableRows = result?.MediaTexts?.Select(x => new AdvertisingAdditionMediaTableRow
            {
                Text = x.Text,
                TextTypeName = x.TextTypeName,
            }).ToList();

            return printAdAdditionVM;
        }

        /// <summary>
        /// Unlike the other fetches, this one goes through GetDataIgnoreCase. MaxWeight is turned
        /// into a string, so a missing weight stays null rather than becoming "0".
        /// </summary>
        private async Task<AdvertisingSupplementVM> GetPrintAdSupplementModel(string priceListId)
        {
            PrintAdSupplementResult result = new PrintAdSupplementResult();
            AdvertisingSupplementVM printAdSupplementVM = new AdvertisingSupplementVM();
            var url = $"https://pricelist-api.example/Advertising/Print/Supplements/" + $"{priceListId}";
            result = await api.GetDataIgnoreCase<PrintAdSupplementResult>(url);

            printAdSupplementVM.AdSupplementTableRows = result?.Supplements?.Select(x => new AdvertisingSupplementTableRow
            {
                MaxWeight = x.MaxWeight?.ToString(),
                PaperTypeName = x.PaperTypeName,
                SupplementTypeName = x.SupplementTypeName,
                Text = x.Text
            }).ToList();

            return printAdSupplementVM;
        }

        /// <summary>
        /// Keyed on the media id from the overview rather than a price list id, so it does not
        /// depend on which price list is active.
        /// </summary>
        private async Task<AdvertisingInformationVM> GetPrintAdInformationModel(OverviewBodyRequest request, int mediaId)
        {
            PrintAdInformationResult result = new PrintAdInformationResult();
            AdvertisingInformationVM printAdInformationVM = new AdvertisingInformationVM();
            var url = $"https://pricelist-api.example/Advertising/Print/MediaTexts" + $"/{mediaId}";
            result = await api.GetData<PrintAdInformationResult>(url, false);

            printAdInformationVM.AdInformationTableRows = result?.MediaTexts?.Select(x => new PrintAdInformationTableRow
            {
                InformationType = x.TextTypeName,
                Text = x.Text
            }).ToList();

            return printAdInformationVM;
        }
    }
}
