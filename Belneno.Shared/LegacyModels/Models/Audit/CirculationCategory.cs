/*
 * A node in a tree of circulation categories, with a parent, child categories and the item rows
 * filed under it. The constructor starts both collections empty. The detail view models find items
 * by matching this category's Code against fixed strings.
 */
using System;
using System.Collections.Generic;

namespace Belneno.Shared.LegacyModels.Models.Audit
{
    public class CirculationCategory
    {
        public CirculationCategory()
        {
            ChildCirculationCategories = new List<CirculationCategory>();
            CirculationItems = new List<CirculationItem>();
        }

        public virtual int Id { get; set; }
        public virtual CirculationCategory ParentCirculationCategory { get; set; }
        public virtual IList<CirculationCategory> ChildCirculationCategories { get; set; }
        public virtual IList<CirculationItem> CirculationItems { get; set; }
        /// <summary>
        /// Compared by exact string equality in the view models, so codes must match case and
        /// spelling.
        /// </summary>
        public virtual string Code { get; set; }
        public virtual string Name { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        public virtual string TableName { get; set; }
        public virtual int PostId { get; set; }
    }
}
