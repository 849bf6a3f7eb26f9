/*
 * Holds one column layout record for a media item. It carries width, height, type-area and
 * disappearance measurements, each paired with its own Unit, along with paper and publication
 * types, a ValidFrom/ValidTo pair, edit stamps, a Case with its CaseMode, and the list of
 * individual ColumnWidth entries. ColumnViewModel wraps an instance and reads these values, and
 * each ColumnWidthViewModel keeps a reference back to it so it can find neighbouring widths by
 * Serial.
 */
using System;
using System.Collections.Generic;
using Belneno.Shared.LegacyModels;
using Belneno.Shared.LegacyModels.Enums;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Technical
{
    public class Column
    {

        public Column()
        {
            // Starts with an empty list so ColumnViewModel can project ColumnWidths on a freshly
            // built Column without a null check; the setter can still replace it with null.
            ColumnWidths = new List<ColumnWidth>();
        }

        public virtual int Id { get; set; }
        public virtual int? MediaPositionId { get; set; }
        public virtual int? MediaFormatId { get; set; }
        public virtual ColumnType ColumnType { get; set; }
        /// <summary>
        /// ColumnWidthViewModel.Spacing subtracts this from each entry's Width and yields null when
        /// it is null.
        /// </summary>
        public virtual decimal? ColumnWidth { get; set; }
        public virtual Unit ColumnWidthUnit { get; set; }
        public virtual int? ColumnHeight { get; set; }
        public virtual Unit ColumnHeightUnit { get; set; }
        public virtual int? TypeAreaWidth { get; set; }
        public virtual Unit TypeAreaWidthUnit { get; set; }
        public virtual int? TypeAreaHeight { get; set; }
        public virtual Unit TypeAreaHeightUnit { get; set; }
        public virtual int? DisappearanceWidth { get; set; }
        public virtual Unit DisappearanceWidthUnit { get; set; }
        public virtual int? DisappearanceHeight { get; set; }
        public virtual Unit DisappearanceHeightUnit { get; set; }
        public virtual int? TrimmingEdge { get; set; }
        public virtual String EdgeInDisappearance { get; set; }
        public virtual string ModuleMap { get; set; }
        public virtual PaperType PaperType { get; set; }
        public virtual DateTime ValidFrom { get; set; }
        public virtual DateTime? ValidTo { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        public virtual BaseCase Case { get; set; }
        public virtual CaseMode CaseMode { get; set; }
        public virtual DateTime? Public { get; set; }
        public virtual int? PostId { get; set; }
        public virtual int MediaId { get; set; }
        public virtual PublicationType PublicationType { get; set; }
        public virtual System.Int32 RowId { get; set; }
        public virtual int? MediaSectionId { get; set; }
        public virtual ICollection<ColumnWidth> ColumnWidths { get; set; }

        public virtual bool IsPublished
        {
            // True only when CaseMode equals CaseMode.Published; every other mode reads false.
            get { return CaseMode == CaseMode.Published; }
        }
    }
}
