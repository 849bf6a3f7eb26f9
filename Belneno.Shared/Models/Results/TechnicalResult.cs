/*
 * Groups technical specifications for a media item into arrays of printing setups, texts, delivery
 * types, file types and column layouts. Many measurements pair a nullable number with Unit values,
 * one for the unit and one for what it is counted per. The PrintMediaSection alias points to the
 * MediaSection type in the Price namespace, so Print and Column both use that type.
 */
using Belneno.Shared.LegacyModels.Models.Common;
using Belneno.Shared.LegacyModels.Models.Price;
using Belneno.Shared.LegacyModels.Models.Technical;
using PrintMediaSection = Belneno.Shared.LegacyModels.Models.Price.MediaSection;

namespace Belneno.Shared.Models.Results
{
    public class TechnicalResult
    {
        public string[] Messages { get; set; }
        public Print[] Prints { get; set; }
        public TechnicalMediaText?[] MediaTexts { get; set; }
        public MediaDeliveryType?[] MediaDeliveryTypes { get; set; }

        public MediaFileType?[] MediaFileTypes { get; set; }
        public Column?[] Columns { get; set; }
    }
    /// <summary>
    /// Describes one printing setup. MaxRaster and MaxRasterColor each come with a unit and a
    /// per-unit value, so each raster figure should be read together with both.
    /// </summary>
    public  class Print
    {
      
        public SettingType SettingType { get; set; }
        public PrintingType PrintingType { get; set; }
        public int? MaxRaster { get; set; }
        public Unit MaxRasterUnit { get; set; }
        public Unit MaxRasterPerUnit { get; set; }

        public int? MaxRasterColor { get; set; }
        public Unit MaxRasterColorUnit { get; set; }
        public Unit MaxRasterColorPerUnit { get; set; }
        public BindingType BindingType { get; set; }
        public int? Colors { get; set; }
        public ColorType ColorType { get; set; }
        public bool? Supplement { get; set; }
        public string Text { get; set; }

        public PrintMediaSection MediaSection { get; set; }



    }
    /// <summary>
    /// Pairs an Id and text with the name of its text type, given as a string.
    /// </summary>
    public class TechnicalMediaText
    {
        public int Id { get; set; }
        public string Text { get; set; }
        public string TextTypeName { get; set; }
    }
    /// <summary>
    /// Holds one file type rule for a media item, with a raster figure and its units. ValidFrom,
    /// ValidTo and Updated are strings, so any date parsing happens in the code that reads them.
    /// </summary>
    public class MediaFileType
    {
        public int Id { get; set; }
        public int MediaId { get; set; }
        public FileType FileType { get; set; }
        public ColorType ColorType { get; set; }
        public int? Raster { get; set; }
        public Unit RasterUnit { get; set; }
        public Unit RasterPerUnit { get; set; }
        public string Text { get; set; }
        public string ValidFrom { get; set; }
        public string ValidTo { get; set; }
        public string Updated { get; set; }
        public int UpdatedBy { get; set; }
        public string Public { get; set; }
        public int? PostId { get; set; }
        public int RowId { get; set; }
        public bool IsPublished { get; set; }


    }
    /// <summary>
    /// Describes a column layout. The column, type area and disappearance sizes are each an
    /// optional number with its own Unit, alongside the trimming edge, the paper and publication
    /// types and the per-column entries in ColumnWidths.
    /// </summary>
    public class Column
    {
        public int Id { get; set; }
        public MediaPosition MediaPosition { get; set; }
        public ColumnType ColumnType { get; set; }
        /// <summary>
        /// ColumnWidth is decimal while the heights and area sizes are int, so only the width can
        /// hold fractions.
        /// </summary>
        public decimal? ColumnWidth { get; set; }
        public Unit ColumnWidthUnit { get; set; }
        public int? ColumnHeight { get; set; }
        public Unit ColumnHeightUnit { get; set; }
        public int? TypeAreaWidth { get; set; }
        public Unit TypeAreaWidthUnit { get; set; }
        public int? TypeAreaHeight { get; set; }
        public Unit TypeAreaHeightUnit { get; set; }
        public int? DisappearanceWidth { get; set; }
        public Unit DisappearanceWidthUnit { get; set; }
        public int? DisappearanceHeight { get; set; }
        public Unit DisappearanceHeightUnit { get; set; }
        public int? TrimmingEdge { get; set; }
        public string EdgeInDisappearance { get; set; }
        public string ModuleMap { get; set; }
        public PaperType PaperType { get; set; }
        public PublicationType PublicationType { get; set; }
        public PrintMediaSection MediaSection { get; set; }
        public ColumnWidth[] ColumnWidths { get; set; }

    }
    /// <summary>
    /// Places an item by code and name, with optional X and Y values each paired with a Unit. It
    /// links to a Position, a media item and a media section by nullable ids, and uses string
    /// validity and update fields like MediaFileType.
    /// </summary>
    public class MediaPosition
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public int? PositionId { get; set; }
        public Position Position { get; set; }
        public int? MediaId { get; set; }
        public string Name { get; set; }
        public int? Serial { get; set; }
        public int? BaseId { get; set; }
        public string ValidFrom { get; set; }
        public string ValidTo { get; set; }
        public string Updated { get; set; }
        public int UpdatedBy { get; set; }
        public string Public { get; set; }
        public int? PostId { get; set; }
        public int RowId { get; set; }
        public int? MediaSectionId { get; set; }
        public int? X { get; set; }
        public int? Y { get; set; }
        public Unit XUnit { get; set; }
        public Unit YUnit { get; set; }
        public string Text { get; set; }
        public bool IsPublished { get; set; }

    }
    /// <summary>
    /// One entry of Column.ColumnWidths, linked back by ColumnId. It gives a width with its unit, a
    /// spacing, a Serial and whether an ad is allowed.
    /// </summary>
    public class ColumnWidth
    {
        public int Id { get; set; }
        public int? ColumnId { get; set; }
        public decimal? Width { get; set; }
        public Unit WidthUnit { get; set; }
        public decimal? Spacing { get; set; }
        public int? Serial { get; set; }
        public bool AllowAd { get; set; }
    }
}
