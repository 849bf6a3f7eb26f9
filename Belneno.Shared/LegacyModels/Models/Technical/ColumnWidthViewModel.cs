/*
 * Wraps one ColumnWidth with its parent Column, passes its values through and derives Spacing from
 * the parent and the preceding entry.
 */
using System.Linq;

namespace Belneno.Shared.LegacyModels.Models.Technical
{
    public class ColumnWidthViewModel
    {
        /// <summary>
        /// Defaults to an empty Column whose ColumnWidth is null, so Spacing returns null before it
        /// touches columnWidth.
        /// </summary>
        public Column column { get; set; } = new Column();
        public ColumnWidthViewModel() {}

        public ColumnWidth columnWidth { get; set; }

        public ColumnWidthViewModel(ColumnWidth columnWidth, Column column)
        {
            this.columnWidth = columnWidth;
            this.column = column;
        }

        public virtual int Id
        {
            get { return columnWidth.Id; }
        }

        public virtual int? ColumnId
        {
            get { return columnWidth.ColumnId; }
        }

        public virtual decimal? Width
        {
            get { return columnWidth.Width; }
        }

        public virtual Belneno.Shared.LegacyModels.Models.Common.Unit WidthUnit
        {
            get { return columnWidth.WidthUnit; }
        }

        public virtual decimal? Spacing
        {
            get
            {
                // Spacing is Width minus the parent ColumnWidth minus the Width of the entry whose
                // Serial is one lower, e.g. Width 100, ColumnWidth 20 and previous Width 75 give
                // 5. Any null input, a null Serial or a missing predecessor (as for the lowest
                // Serial) yields null. SingleOrDefault throws if two entries share the predecessor
                // Serial.
                if (column.ColumnWidth == null || Width == null)
                {
                    return null;
                }

                var previous = column.ColumnWidths.SingleOrDefault(x => Serial != null && x.Serial == (Serial - 1));

                if (previous == null)
                {
                    return null;
                }

                var sum = Width.Value - column.ColumnWidth.Value;
                var previousWidth = previous.Width;

                if (previousWidth == null)
                {
                    return null;
                }

                return sum - previousWidth.Value;
            }
        }

        public virtual int? Serial
        {
            get { return columnWidth.Serial; }
        }

        public virtual bool AllowAd
        {
            get { return columnWidth.AllowAd; }
        }
    }
}
