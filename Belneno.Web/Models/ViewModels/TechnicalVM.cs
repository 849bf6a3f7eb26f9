/*
 * Holds the rows of four technical tables for a view (print, media file, media delivery and column
 * model) plus a plain list of media text rows, and works out from those rows which columns hold
 * any data. For each of the four tables an Any flag says whether rows exist, a set of Empty flags
 * says whether a column is blank in every row, and a DefinedColumns count adds up the columns that
 * are not blank. The row classes build display text by joining their parts with spaces. Every flag
 * is recomputed from the current list on each read, so nothing is cached and a list can be
 * replaced at any time.
 */
using Belneno.Shared.Models.Results;
using Microsoft.AspNetCore.Components;

namespace Belneno.Web.Models.ViewModels
{
    public class TechnicalVM
    {
        public IList<PrintTableRow>? PrintTableRows { get; set; }

        /// <summary>
        /// False for both a null and an empty list. With either, every print Empty flag reads true,
        /// because All over no rows is true and a null list falls through to the ?? true.
        /// </summary>
        public bool AnyPrintTableRows
        {
            get
            {
                return PrintTableRows?.Any() ?? false;
            }
        }

        /// <summary>
        /// Adds one for each of the ten print columns that has a value in at least one row, so the
        /// result runs from 0 to 10. For example, rows where only MediaSection and Text are ever
        /// set give 1 + 1 = 2. Each Empty flag walks the whole list, so one read can pass over the
        /// rows up to ten times.
        /// </summary>
        public int PrintTableDefinedColumns
        {
            get
            {
                return (EmptyPrintMediaSectionValues ? 0 : 1) + //Empty = 0, Filled = 1
                       (EmptyPrintSettingTypeValues ? 0 : 1) +
                       (EmptyPrintPrintingTypeValues ? 0 : 1) +
                       (EmptyPrintBindingTypeValues ? 0 : 1) +
                       (EmptyPrintColorsValues ? 0 : 1) +
                       (EmptyPrintColorTypeValues ? 0 : 1) +
                       (EmptyPrintSupplementValues ? 0 : 1) +
                       (EmptyPrintFormattedMaxRasterSVValues ? 0 : 1) +
                       (EmptyPrintFormattedMaxRasterColorValues ? 0 : 1) +
                       (EmptyPrintTextValues ? 0 : 1);
            }
        }

        public bool EmptyPrintMediaSectionValues
        {
            get
            {
                // A column is empty when every row has null or an empty string there, and a single
                // row with a value makes it false. The other string-column flags of the print and
                // delivery tables follow the same pattern.
                return PrintTableRows?.All(x => string.IsNullOrEmpty(x.MediaSection)) ?? true;
            }
        }

        public bool EmptyPrintSettingTypeValues
        {
            get
            {
                return PrintTableRows?.All(x => string.IsNullOrEmpty(x.SettingType)) ?? true;
            }
        }

        public bool EmptyPrintPrintingTypeValues
        {
            get
            {
                return PrintTableRows?.All(x => string.IsNullOrEmpty(x.PrintingType)) ?? true;
            }
        }

        public bool EmptyPrintBindingTypeValues
        {
            get
            {
                return PrintTableRows?.All(x => string.IsNullOrEmpty(x.BindingType)) ?? true;
            }
        }

        public bool EmptyPrintColorsValues
        {
            get
            {
                return PrintTableRows?.All(x => string.IsNullOrEmpty(x.Colors)) ?? true;
            }
        }

        public bool EmptyPrintColorTypeValues
        {
            get
            {
                return PrintTableRows?.All(x => string.IsNullOrEmpty(x.ColorType)) ?? true;
            }
        }

        public bool EmptyPrintSupplementValues
        {
            get
            {
                return PrintTableRows?.All(x => string.IsNullOrEmpty(x.Supplement)) ?? true;
            }
        }

        public bool EmptyPrintFormattedMaxRasterSVValues
        {
            get
            {
                // Only the unit and per-unit parts are checked. A row with MaxRaster set but
                // either unit missing still counts as blank, while a row with both units and no
                // MaxRaster counts as filled.
                return PrintTableRows?.All(x => string.IsNullOrEmpty(x.MaxRasterUnit) || string.IsNullOrEmpty(x.MaxRasterPerUnit)) ?? true;
            }
        }

        public bool EmptyPrintFormattedMaxRasterColorValues
        {
            get
            {
                // Same rule as the raster flag above, applied to the colour raster parts.
                // MaxRasterColor itself is not looked at.
                return PrintTableRows?.All(x => string.IsNullOrEmpty(x.MaxRasterColorUnit) || string.IsNullOrEmpty(x.MaxRasterColorPerUnit)) ?? true;
            }
        }

        public bool EmptyPrintTextValues
        {
            get
            {
                return PrintTableRows?.All(x => string.IsNullOrEmpty(x.Text)) ?? true;
            }
        }

        public IList<MediaFileTableRow>? MediaFileTableRows { get; set; }

        public bool AnyMediaFileTableRows
        {
            get
            {
                return MediaFileTableRows?.Any() ?? false;
            }
        }

        /// <summary>
        /// Counts the four media file columns that have data, from 0 to 4. The raster column
        /// follows the null-only rule of EmptyMediaFileRasterValues, while the other three also
        /// treat empty strings as blank.
        /// </summary>
        public int MediaFileTableDefinedColumns
        {
            get
            {
                return (EmptyMediaFileTypeValues ? 0 : 1) + //Empty = 0, Filled = 1
                       (EmptyMediaFileRasterValues ? 0 : 1) +
                       (EmptyMediaFileColorValues ? 0 : 1) +
                       (EmptyMediaFileTextValues ? 0 : 1);
            }
        }

        public bool EmptyMediaFileTypeValues
        {
            get
            {
                return MediaFileTableRows?.All(x => string.IsNullOrEmpty(x.FileType)) ?? true;
            }
        }

        public bool EmptyMediaFileRasterValues
        {
            get
            {
                // The column is empty only when every row lacks at least one of the three raster
                // parts. Only null counts as missing here, so empty strings pass as filled. With a
                // non-null but empty list, All is true, so the column counts as empty.
                return MediaFileTableRows?.All(x => x.Raster == null || x.RasterUnit == null || x.RasterPerUnit == null) ?? true;
            }
        }

        public bool EmptyMediaFileColorValues
        {
            get
            {
                return MediaFileTableRows?.All(x => string.IsNullOrEmpty(x.ColorType)) ?? true;
            }
        }

        public bool EmptyMediaFileTextValues
        {
            get
            {
                return MediaFileTableRows?.All(x => string.IsNullOrEmpty(x.Text)) ?? true;
            }
        }

        public IList<MediaDeliveryTableRow>? MediaDeliveryTableRows { get; set; }

        public bool AnyMediaDeliveryTableRows
        {
            get
            {
                return MediaDeliveryTableRows?.Any() ?? false;
            }
        }

        /// <summary>
        /// Counts the six delivery columns that have data, from 0 to 6. For example, rows where
        /// only DeliveryType and Email are ever filled give 2.
        /// </summary>
        public int MediaDeliveryTableDefinedColumns
        {
            get
            {
                return (EmptyMediaDeliveryTypeValues ? 0 : 1) + //Empty = 0, Filled = 1
                       (EmptyMediaDeliveryFtpValues ? 0 : 1) +
                       (EmptyMediaDeliveryUserNameValues ? 0 : 1) +
                       (EmptyMediaDeliveryPasswordValues ? 0 : 1) +
                       (EmptyMediaDeliveryEmailValues ? 0 : 1) +
                       (EmptyMediaDeliveryTextValues ? 0 : 1);
            }
        }

        public bool EmptyMediaDeliveryTypeValues
        {
            get
            {
                return MediaDeliveryTableRows?.All(x => string.IsNullOrEmpty(x.DeliveryType)) ?? true;
            }
        }

        public bool EmptyMediaDeliveryFtpValues
        {
            get
            {
                return MediaDeliveryTableRows?.All(x => string.IsNullOrEmpty(x.Ftp)) ?? true;
            }
        }

        public bool EmptyMediaDeliveryUserNameValues
        {
            get
            {
                return MediaDeliveryTableRows?.All(x => string.IsNullOrEmpty(x.UserName)) ?? true;
            }
        }

        public bool EmptyMediaDeliveryPasswordValues
        {
            get
            {
                return MediaDeliveryTableRows?.All(x => string.IsNullOrEmpty(x.Password)) ?? true;
            }
        }

        public bool EmptyMediaDeliveryEmailValues
        {
            get
            {
                return MediaDeliveryTableRows?.All(x => string.IsNullOrEmpty(x.Email)) ?? true;
            }
        }

        public bool EmptyMediaDeliveryTextValues
        {
            get
            {
                return MediaDeliveryTableRows?.All(x => string.IsNullOrEmpty(x.Text)) ?? true;
            }
        }

        public IList<ColumnModelTableRow>? ColumnModelTableRows { get; set; }

        public bool AnyColumnModelTableRows
        {
            get
            {
                return ColumnModelTableRows?.Any() ?? false;
            }
        }

        /// <summary>
        /// Counts the eight column-model columns that have data, from 0 to 8.
        /// </summary>
        public int ColumnModelTableDefinedColumns
        {
            get
            {
                return (EmptyColumnModelTypeValues ? 0 : 1) + //Empty = 0, Filled = 1
                       (EmptyColumnModelWidthsValues ? 0 : 1) +
                       (EmptyColumnModelWidthValues ? 0 : 1) +
                       (EmptyColumnModelTypeAreaWidthValues ? 0 : 1) +
                       (EmptyColumnModelTypeAreaHeightValues ? 0 : 1) +
                       (EmptyColumnModelDisappearanceWidthValues ? 0 : 1) +
                       (EmptyColumnModelDisappearanceHeightValues ? 0 : 1) +
                       (EmptyColumnModelTrimmingEdgeValues ? 0 : 1);
            }
        }

        public bool EmptyColumnModelTypeValues
        {
            get
            {
                return ColumnModelTableRows?.All(x => x.FormattedColumnType is null) ?? true;
            }
        }

        public bool EmptyColumnModelWidthsValues
        {
            get
            {
                // The ! is applied to the nullable result of Any. A null list gives null and falls
                // through to true, an empty list gives !false, which is true, and any row with at
                // least one width row makes the column non-empty. Every row's ColumnWidthTableRows
                // is read here, so each row needs that list set.
                return !ColumnModelTableRows?.Any(x => x.ColumnWidthTableRows.Any()) ?? true; //Because if there is at least one value filled, it should not be Empty!
            }
        }

        public bool EmptyColumnModelWidthValues
        {
            get
            {
                // Unlike the print and delivery flags, the column-model flags check only for null,
                // so a row whose ColumnWidth is an empty string makes the column count as filled.
                return ColumnModelTableRows?.All(x => x.ColumnWidth is null) ?? true;
            }
        }

        public bool EmptyColumnModelTypeAreaWidthValues
        {
            get
            {
                return ColumnModelTableRows?.All(x => x.TypeAreaWidth is null) ?? true;
            }
        }

        public bool EmptyColumnModelTypeAreaHeightValues
        {
            get
            {
                return ColumnModelTableRows?.All(x => x.TypeAreaHeight is null) ?? true;
            }
        }

        public bool EmptyColumnModelDisappearanceWidthValues
        {
            get
            {
                return ColumnModelTableRows?.All(x => x.DisappearanceWidth is null) ?? true;
            }
        }

        public bool EmptyColumnModelDisappearanceHeightValues
        {
            get
            {
                return ColumnModelTableRows?.All(x => x.DisappearanceHeight is null) ?? true;
            }
        }

        public bool EmptyColumnModelTrimmingEdgeValues
        {
            get
            {
                return ColumnModelTableRows?.All(x => x.TrimmingEdge is null) ?? true;
            }
        }

        /// <summary>
        /// Only an Any flag is kept for this list; no column flags are computed for it.
        /// </summary>
        public IList<MediaTextTableRow>? MediaTextTableRows { get; set; }

        public bool AnyMediaTextTableRows
        {
            get
            {
                return MediaTextTableRows?.Any() ?? false;
            }
        }
    }

    public class PrintTableRow
    {
        public string? MediaSection { get; set; }

        public string? SettingType { get; set; }

        public string? PrintingType { get; set; }

        public string? BindingType { get; set; }

        public string? Colors { get; set; }

        public string? ColorType { get; set; }

        public string? Supplement { get; set; }

        public string? MaxRaster { get; set; }

        public string? MaxRasterUnit { get; set; }

        public string? MaxRasterPerUnit { get; set; }

        /// <summary>
        /// Joins the three parts with single spaces, and a null part becomes empty text. MaxRaster
        /// "60" with both units null therefore gives "60" followed by two trailing spaces, and
        /// all-null parts give just two spaces.
        /// </summary>
        public string FormattedMaxRasterSV
        {
            get
            {
                return $"{MaxRaster} {MaxRasterUnit} {MaxRasterPerUnit}";
            }
        }

        public string? MaxRasterColor { get; set; }

        public string? MaxRasterColorUnit { get; set; }

        public string? MaxRasterColorPerUnit { get; set; }

        /// <summary>
        /// Joins the colour raster parts the same way as FormattedMaxRasterSV.
        /// </summary>
        public string FormattedMaxRasterColor
        {
            get
            {
                return $"{MaxRasterColor} {MaxRasterColorUnit} {MaxRasterColorPerUnit}";
            }
        }

        public string? Text { get; set; }
    }

    public class MediaFileTableRow
    {
        public string? FileType { get; set; }

        public string? Raster { get; set; }

        public string? RasterUnit { get; set; }

        public string? RasterPerUnit { get; set; }

        /// <summary>
        /// The interpolated string is never null despite the nullable type. Null parts become empty
        /// text between the two spaces.
        /// </summary>
        public string? FormattedRaster
        {
            get
            {
                return $"{Raster} {RasterUnit} {RasterPerUnit}";
            }
        }

        public string? ColorType { get; set; }

        public string? Text { get; set; }
    }

    public class MediaDeliveryTableRow
    {
        public string? DeliveryType { get; set; }

        public string? Ftp { get; set; }

        /// <summary>
        /// Returns Ftp unchanged with no scheme added, unlike EmailHref.
        /// </summary>
        public string? FtpHref
        {
            get
            {
                return Ftp;
            }
        }

        public string? UserName { get; set; }

        public string? Password { get; set; }

        public string? Email { get; set; }

        public string? EmailHref
        {
            get
            {
                // Concatenation treats a null Email as empty, so a missing address yields just
                // "mailto:".
                return @"mailto:" + Email;
            }
        }

        public string? Text { get; set; }
    }

    public class ColumnModelTableRow
    {
        public bool DisplayWidthsTable { get; set; }

        public string? ColumnType { get; set; }

        public string? ModuleMap { get; set; }

        public string? PaperType { get; set; }

        public string? MediaSection { get; set; }

        public string? MediaPosition { get; set; }

        /// <summary>
        /// Joins five parts with single spaces, so with all five null it yields four spaces rather
        /// than null.
        /// </summary>
        public string? FormattedColumnType
        {
            get
            {
                return $"{ColumnType} {ModuleMap} {PaperType} {MediaSection} {MediaPosition}";
            }
        }

        /// <summary>
        /// EmptyColumnModelWidthsValues reads this for every row and calls Any on it.
        /// </summary>
        public IList<ColumnWidthTableRow> ColumnWidthTableRows { get; set; }

        public string? ColumnWidth { get; set; }

        public string? ColumnWidthUnit
        {
            get
            {
                // Hides the stored unit while there is no width, so FormattedColumnWidth does not
                // show a lone unit. ColumnWidth "45" with unit "mm" gives "45 mm", while an empty
                // ColumnWidth gives a single space.
                if (string.IsNullOrEmpty(ColumnWidth))
                {
                    return string.Empty;
                }
                else
                {
                    return columnWidthUnit;
                }
            }
            set
            {
                columnWidthUnit = value;
            }
        }
        /// <summary>
        /// Backing value for ColumnWidthUnit. The setter stores it even while ColumnWidth is empty,
        /// and it shows up again once a width is set.
        /// </summary>
        private string? columnWidthUnit;

        public string? FormattedColumnWidth
        {
            get
            {
                // Concatenation turns a null width or unit into empty text, so the result always
                // contains at least the space.
                return ColumnWidth + " " + ColumnWidthUnit;
            }
        }

        public string? TypeAreaWidth { get; set; }

        public string? TypeAreaWidthUnit
        {
            get
            {
                // Same rule as ColumnWidthUnit: the unit reads as empty while TypeAreaWidth is
                // null or empty.
                if (string.IsNullOrEmpty(TypeAreaWidth))
                {
                    return string.Empty;
                }
                else
                {
                    return typeAreaWidthUnit;
                }
            }
            set
            {
                typeAreaWidthUnit = value;
            }
        }
        private string? typeAreaWidthUnit;

        public string? FormattedTypeAreaWidth
        {
            get
            {
                return TypeAreaWidth + " " + TypeAreaWidthUnit;
            }
        }

        public string? TypeAreaHeight { get; set; }

        public string? TypeAreaHeightUnit
        {
            get
            {
                // Same pattern for TypeAreaHeight and its unit.
                if (string.IsNullOrEmpty(TypeAreaHeight))
                {
                    return string.Empty;
                }
                else
                {
                    return typeAreaHeightUnit;
                }
            }
            set
            {
                typeAreaHeightUnit = value;
            }
        }
        private string? typeAreaHeightUnit;

        public string? FormattedTypeAreaHeight
        {
            get
            {
                return TypeAreaHeight + " " + TypeAreaHeightUnit;
            }
        }

        public string? DisappearanceWidth { get; set; }

        public string? DisappearanceWidthUnit
        {
            get
            {
                // Same pattern for DisappearanceWidth and its unit.
                if (string.IsNullOrEmpty(DisappearanceWidth))
                {
                    return string.Empty;
                }
                else
                {
                    return disappearanceWidthUnit;
                }
            }
            set
            {
                disappearanceWidthUnit = value;
            }
        }
        private string? disappearanceWidthUnit;

        public string? FormattedDisappearanceWidth
        {
            get
            {
                return DisappearanceWidth + " " + DisappearanceWidthUnit;
            }
        }

        public string? DisappearanceHeight { get; set; }

        public string? DisappearanceHeightUnit
        {
            get
            {
                // Same pattern for DisappearanceHeight and its unit.
                if (string.IsNullOrEmpty(DisappearanceHeight))
                {
                    return string.Empty;
                }
                else
                {
                    return disappearanceHeightUnit;
                }
            }
            set
            {
                disappearanceHeightUnit = value;
            }
        }
        private string? disappearanceHeightUnit;

        public string? FormattedDisappearanceHeight
        {
            get
            {
                return DisappearanceHeight + " " + DisappearanceHeightUnit;
            }
        }

        public string? TrimmingEdge { get; set; }

        public string? FormattedTrimmingEdge
        {
            get
            {
                // Always appends " mm" with no stored unit, so "3" gives "3 mm" and a null
                // TrimmingEdge gives " mm".
                return TrimmingEdge + " mm";
            }
        }
    }

    /// <summary>
    /// One entry of a column-model row's ColumnWidthTableRows list; all four values are held as
    /// text.
    /// </summary>
    public class ColumnWidthTableRow
    {
        public string? Serial { get; set; }

        public string? Width { get; set; }

        public string? Spacing { get; set; }

        public string? AllowAd { get; set; }
    }
}
