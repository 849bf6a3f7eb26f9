/*
 * Presents a Column for display by pairing it with the MediaPosition, MediaFormat and MediaSection
 * passed in. Most column values are exposed as read-only pass-throughs, and the ModuleMap code is
 * reshaped. The constructor turns each ColumnWidth into a ColumnWidthViewModel that also holds the
 * parent Column, which lets each width compute Spacing against its predecessor. The wrapped column
 * must be set before any pass-through getter runs, because none of them check it for null.
 */
using System;
using System.Linq;

namespace Belneno.Shared.LegacyModels.Models.Technical
{
    public class ColumnViewModel
    {
        public Column column { get; set; }

        /// <summary>
        /// Leaves column, the three media references and ColumnWidths null, so column must be
        /// assigned before the pass-through getters are read.
        /// </summary>
        public ColumnViewModel()
        {
        }

        public ColumnViewModel(Column column, Belneno.Shared.LegacyModels.Models.Price.MediaPosition mediaPosition, Belneno.Shared.LegacyModels.Models.Price.MediaFormat mediaFormat, Belneno.Shared.LegacyModels.Models.Price.MediaSection mediaSection)
        {
            this.column = column;
            MediaPosition = mediaPosition;
            MediaFormat = mediaFormat;
            MediaSection = mediaSection;

            // This is a deferred LINQ query that is re-run on every enumeration, so it builds new
            // ColumnWidthViewModel objects each time and reflects later changes to
            // column.ColumnWidths. OrderBy on the nullable Serial puts null serials first, e.g.
            // serials null, 2, 1 come out as null, 1, 2.
            ColumnWidths = column.ColumnWidths
                .Select(cw => new ColumnWidthViewModel(cw, column))
                .OrderBy(c => c.Serial);
        }

        public virtual int Id
        {
            get { return column.Id; }
        }

        public virtual Belneno.Shared.LegacyModels.Models.Price.MediaPosition MediaPosition
        {
            get;
            set;
        }

        public virtual Belneno.Shared.LegacyModels.Models.Price.MediaFormat MediaFormat
        {
            get;
            // The private setter means MediaFormat is fixed by the four-argument constructor and
            // stays null after the parameterless one.
            private set;
        }

        public virtual ColumnType ColumnType
        {
            get { return column.ColumnType; }
        }

        public virtual decimal? ColumnWidth
        {
            get { return column.ColumnWidth; }
        }

        public virtual Belneno.Shared.LegacyModels.Models.Common.Unit ColumnWidthUnit
        {
            get { return column.ColumnWidthUnit; }
        }

        public virtual int? ColumnHeight
        {
            get { return column.ColumnHeight; }
        }

        public virtual Belneno.Shared.LegacyModels.Models.Common.Unit ColumnHeightUnit
        {
            get { return column.ColumnHeightUnit; }
        }

        public virtual int? TypeAreaWidth
        {
            get { return column.TypeAreaWidth; }
        }

        public virtual Belneno.Shared.LegacyModels.Models.Common.Unit TypeAreaWidthUnit
        {
            get { return column.TypeAreaWidthUnit; }
        }

        public virtual int? TypeAreaHeight
        {
            get { return column.TypeAreaHeight; }
        }

        public virtual Belneno.Shared.LegacyModels.Models.Common.Unit TypeAreaHeightUnit
        {
            get { return column.TypeAreaHeightUnit; }
        }

        public virtual int? DisappearanceWidth
        {
            get { return column.DisappearanceWidth; }
        }

        public virtual Belneno.Shared.LegacyModels.Models.Common.Unit DisappearanceWidthUnit
        {
            get { return column.DisappearanceWidthUnit; }
        }

        public virtual int? DisappearanceHeight
        {
            get { return column.DisappearanceHeight; }
        }

        public virtual Belneno.Shared.LegacyModels.Models.Common.Unit DisappearanceHeightUnit
        {
            get { return column.DisappearanceHeightUnit; }
        }

        public virtual int? TrimmingEdge
        {
            get { return column.TrimmingEdge; }
        }

        public virtual String EdgeInDisappearance
        {
            get { return column.EdgeInDisappearance; }
        }

        public virtual String ModuleMap
        {
            get {
                // Maps the stored code by exact value: "8" gives "B8", "E" gives "BE", "1" gives
                // "B10", and "5", "6" or "7" give "T5", "T6" or "T7". Any other value, including
                // null or a lowercase "e", gives an empty string.
                if (column.ModuleMap == "8" || column.ModuleMap == "E")
                {
                    return "B" + column.ModuleMap;
                }
                else if (column.ModuleMap == "1")
                {
                    return "B10";
                }
                else if (column.ModuleMap == "5" || column.ModuleMap == "6" || column.ModuleMap == "7")
                {
                    return "T" + column.ModuleMap;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public virtual Belneno.Shared.LegacyModels.Models.Common.PaperType PaperType
        {
            get { return column.PaperType; }
        }

        public virtual PublicationType PublicationType
        {
            get { return column.PublicationType; }
        }

        public virtual Belneno.Shared.LegacyModels.Models.Price.MediaSection MediaSection
        {
            get;
            set;
        }

        public System.Collections.Generic.IEnumerable<ColumnWidthViewModel> ColumnWidths
        {
            get;
            set;
        }
    }
}
