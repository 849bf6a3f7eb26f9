/*
 * A person record with contact fields, a validity period and a case state. All properties are
 * virtual, so a subclass can override them. IsPublished is derived from CaseMode alone and has no
 * setter.
 */
using System;
using Belneno.Shared.LegacyModels.Enums;
using Belneno.Shared.LegacyModels.Models.Common;

namespace Belneno.Shared.LegacyModels.Models.Address
{
    public class Person
    {
        public virtual int RowId { get; set; }

        public virtual int Id { get; set; }

        public virtual int? CompanyId { get; set; }
        public virtual string FirstName { get; set; }
        public virtual string LastName { get; set; }
        public virtual string Title { get; set; }
        public virtual string Phone { get; set; }
        public virtual string Mobile { get; set; }
        public virtual string Email { get; set; }
        public virtual int? PictureId { get; set; }
        public virtual DateTime ValidFrom { get; set; }
        public virtual DateTime? ValidTo { get; set; }

        public virtual BaseCase Case { get; set; }

        public virtual CaseMode CaseMode { get; set; }
        public virtual DateTime? Public { get; set; }
        public virtual DateTime Updated { get; set; }
        public virtual int UpdatedBy { get; set; }
        public virtual int? PostId { get; set; }


        /// <summary>
        /// True only for CaseMode.Published. Add, Update and Delete all give false, and the Public
        /// date is not checked.
        /// </summary>
        public virtual bool IsPublished
        {
            get { return CaseMode == CaseMode.Published; }
        }
    }
}
