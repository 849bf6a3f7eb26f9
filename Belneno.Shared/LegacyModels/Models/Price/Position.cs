using System;

namespace Belneno.Shared.LegacyModels.Models.Price
{
    /// <summary>
    /// Shared placement definition that MediaPosition points to through PositionId. Each one
    /// belongs to one media group.
    /// </summary>
    public class Position 
    {
        /// <summary>
        /// Key
        /// </summary>
        public virtual int Id { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual string Code { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual string Name { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual int? Serial { get; set; }
        /// <summary>
        /// Not null
        /// </summary>
        public virtual DateTime Updated { get; set; }
        /// <summary>
        /// Not null, (USER[ID])
        /// </summary>
        public virtual int UpdatedBy { get; set; }
        /// <summary>
        /// Not null, (MEDIA_GROUP)
        /// </summary>
        public virtual int MediaGroupId { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual int? PostId { get; set; }
    }
}
