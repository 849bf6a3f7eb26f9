/*
 * Describes a category tree in which a CategoryType holds a collection of Category items, and each
 * Category links to its type, its parent and its children. Both constructors start the child
 * collections empty, so new objects can be traversed without null checks. Every property is
 * virtual and can be overridden in a subclass.
 */
using System;
using System.Collections.Generic;

namespace Belneno.Shared.LegacyModels.Models.Basics
{
    public class CategoryType
    {
        public CategoryType()
        {
            Categories = new List<Category>();
        }

        public virtual bool IsActive { get; set; }
        
        public virtual bool IsInternal { get; set; }
        
        public virtual ICollection<Category> Categories { get; set; }
        
        public virtual string Code { get; set; }
        
        public virtual int Id { get; set; }
        
        public virtual string Multiple { get; set; }
        
        public virtual string Name { get; set; }
        
        public virtual int? Serial { get; set; }
        
        public virtual DateTime Updated { get; set; }
        
        public virtual int UpdatedBy { get; set; }
    }

    public class Category
    {
        public Category()
        {
            ChildCategories = new List<Category>();
        }

        public virtual bool IsActive { get; set; }
        
        public virtual CategoryType CategoryType { get; set; }
        
        public virtual ICollection<Category> ChildCategories { get; set; }
        
        public virtual string Code { get; set; }
        
        public virtual int Id { get; set; }
        
        public virtual string Name { get; set; }
        
        /// <summary>
        /// Null for a top-level category. Nothing here keeps ParentCategory and the parent's
        /// ChildCategories in step, so the caller must set both sides.
        /// </summary>
        public virtual Category ParentCategory { get; set; }
        
        public virtual int? Serial { get; set; }
        
        public virtual DateTime Updated { get; set; }
        
        public virtual int UpdatedBy { get; set; }
    }
}
