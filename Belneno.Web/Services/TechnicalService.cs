/*
 * Fetches the technical specification for one media site and platform from the API and flattens
 * each section into string-only table rows for display. Nullable numbers become text through
 * ToString, lookup objects are reduced to their Name or ShortName, and anything missing stays
 * null. A section list that is null in the result leaves the matching row list null rather than
 * empty. A single private generic method does all the mapping, and the public method calls it with
 * TechnicalVM.
 */
using Belneno.Shared;
using Belneno.Shared.Models;
using Belneno.Shared.Models.Requests;
using Belneno.Shared.Models.Results;
using Belneno.Web.Models;
using Belneno.Web.Models.ViewModels;
using Microsoft.AspNetCore.Components;
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Belneno.Web.Services
{
    public class TechnicalService : ITechnicalService
    {
        private readonly IApiHandler api;

        public TechnicalService(IApiHandler api)
        {
            this.api = api;
        }

        /// <summary>
        /// The base view model type is passed as the generic argument, so this returns the plain
        /// mapping.
        /// </summary>
        public async Task<TechnicalVM> GetTechnicalBody(OverviewBodyRequest request)
        {
            return await GetTechnicalModel<TechnicalVM>(request);
        }

        /// <summary>
        /// The constraint lets subclasses of TechnicalVM reuse the same mapping, and new() is
        /// required so that the result object can be created here.
        /// </summary>
        private async Task<TViewModel> GetTechnicalModel<TViewModel>(OverviewBodyRequest request) where TViewModel : TechnicalVM, new()
        {
            // This instance is only a placeholder, because the awaited API call replaces it before
            // it is read.
            TechnicalResult result = new();
            TViewModel ret = new();

            string mediaSite = request.MediaFriendly;
            string mediaPlatform = request.MediaPlatform;

            // For MediaFriendly "abc" and MediaPlatform "web" the path is "technicals/abc/web",
            // since both values are appended unescaped and a null one leaves an empty segment such
            // as "technicals//web".
            StringBuilder uriBuilder = new StringBuilder()
                .Append("technicals")
                .Append($"/{mediaSite}")
                .Append($"/{mediaPlatform}");
            result = await api.GetData<TechnicalResult>(uriBuilder.ToString(), false);

            // The null-conditional on Prints makes PrintTableRows null when the API sends no
            // prints, so views have to accept a null list.
            ret.PrintTableRows = result.Prints?.Select(x => new PrintTableRow
            {
                MediaSection = x.MediaSection?.Name,
                SettingType = x.SettingType?.Name,
                PrintingType = x.PrintingType?.Name,
                BindingType = x.BindingType?.Name,
                Colors = x.Colors?.ToString(),
                ColorType = x.ColorType?.Name,
                Supplement = x.Supplement?.ToString(),
                MaxRaster = x.MaxRaster?.ToString(),
                MaxRasterUnit = x.MaxRasterUnit?.Name,
                MaxRasterPerUnit = x.MaxRasterPerUnit?.Name,
                MaxRasterColor = x.MaxRasterColor?.ToString(),
                MaxRasterColorUnit = x.MaxRasterColorUnit?.Name,
                MaxRasterColorPerUnit = x.MaxRasterColorPerUnit?.Name,
                Text = x.Text
            })
            .ToList();

            // Only the lookup names and the numeric raster are converted, and Text is copied
            // unchanged.
            ret.MediaFileTableRows = result.MediaFileTypes?.Select(x => new MediaFileTableRow()
            {
                FileType = x.FileType?.Name,
                Raster = x.Raster?.ToString(),
                RasterUnit = x.RasterUnit?.Name,
                RasterPerUnit = x.RasterPerUnit?.Name,
                ColorType = x.ColorType?.Name,
                Text = x.Text
            })
            .ToList();

            // The delivery details are plain strings and are copied straight across without
            // conversion.
            ret.MediaDeliveryTableRows = result.MediaDeliveryTypes?.Select(x => new MediaDeliveryTableRow()
            {
                DeliveryType = x.DeliveryType?.Name,
                Ftp = x.Ftp,
                UserName = x.UserName,
                Password = x.Password,
                Email = x.Email,
                Text = x.Text
            })
            .ToList();

            // Each column row also carries its own nested list of width rows built from
            // ColumnWidths.
            ret.ColumnModelTableRows = result.Columns?.Select(x => new ColumnModelTableRow()
            {
                ColumnType = x.ColumnType?.Name,
                ModuleMap = x.ModuleMap,
                PaperType = x.PaperType?.Name,
                MediaSection = x.MediaSection?.Name,
                MediaPosition = x.MediaPosition?.Name ?? x.MediaPosition?.Position?.Name,
                ColumnWidth = x.ColumnWidth?.ToString(),
                ColumnWidthUnit = x.ColumnWidthUnit?.ShortName,
                ColumnWidthTableRows = x.ColumnWidths.Select(g => new ColumnWidthTableRow()
                {
                    Serial = g.Serial?.ToString(),
                    Width = g.Width?.ToString(),
                    Spacing = g.Spacing?.ToString(),
                    AllowAd = g.AllowAd ? string.Empty : "Nej"
                }).ToList(),
                DisappearanceHeight = x.DisappearanceHeight?.ToString(),
                DisappearanceHeightUnit = x.DisappearanceHeightUnit?.ShortName,
                DisappearanceWidth = x.DisappearanceWidth?.ToString(),
                DisappearanceWidthUnit = x.DisappearanceWidthUnit?.ShortName,
                TypeAreaHeight = x.TypeAreaHeight?.ToString(),
                TypeAreaHeightUnit = x.TypeAreaHeightUnit?.ShortName,
                TypeAreaWidth = x.TypeAreaWidth?.ToString(),
                TypeAreaWidthUnit = x.TypeAreaWidthUnit?.ShortName,
                TrimmingEdge = x.TrimmingEdge?.ToString(),
            })
            .ToList();

            // TextTypeName is already a string, so no lookup object is unwrapped here.
            ret.MediaTextTableRows = result.MediaTexts?.Select(x => new MediaTextTableRow()
            {
                Text = x.Text,
                TextType = x.TextTypeName,
            })
            .ToList();

            return ret;
        }
    }
}
