using Belneno.Shared.LegacyModels.Models.Basics;
using System.Collections.Generic;
using System.ComponentModel;

namespace Belneno.Shared.LegacyModels.Models.Common
{
    using System.Collections.Generic;
    /// <summary>
    /// Profile of a media outlet. Weekday fields here are strings, unlike the bool flags on
    /// MediaSection.
    /// </summary>
    public class Media
    {
        /// <summary>
        /// Both collections start empty so callers can add or enumerate without a null check. A
        /// setter can still replace them with null.
        /// </summary>
        public Media()
        {
            this.PublishedMediaTexts = new List<MediaText>();
            this.PublishedMediaCategories = new List<MediaCategory>();
        }
        /// <summary>
        /// Null
        /// </summary>
        [DisplayName("Grundad år")]
        public virtual string Founded { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual int? Frequency { get; set; }
        /// <summary>
        /// Null, (UNIT)
        /// </summary>
        public virtual Unit FrequencyPeriodUnit { get; set; }
        /// <summary>
        /// Null, (UNIT)
        /// </summary>
        public virtual Unit FrequencyUnit { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual string Friday { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        [DisplayName("Hemsida")]
        public virtual string HomePage { get; set; }
        /// <summary>
        /// Holds whatever the caller assigns. This class filters nothing by publish state.
        /// </summary>
        public virtual ICollection<MediaCategory> PublishedMediaCategories { get; set; }
        /// <summary>
        /// Starts as an empty List in the constructor, so an outlet with no texts yields zero
        /// items.
        /// </summary>
        public virtual ICollection<MediaText> PublishedMediaTexts { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual string Monday { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        [DisplayName("Politisk tendens")]
        public virtual string PoliticalName { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual string Saturday { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual string Sunday { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual string Thursday { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual string Tuesday { get; set; }
        /// <summary>
        /// Null
        /// </summary>
        public virtual string Wednesday { get; set; }
    }
}
