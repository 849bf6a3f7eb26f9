/*
 * Collects a media item's basic data. The constructor starts every list empty, sets the inherited
 * MediaType to Unknown and sets CustomerRoles to three combined roles. Description and AuditTable
 * stay null until a caller assigns them.
 */
using Belneno.Shared.LegacyModels.Enums;
using Belneno.Shared.LegacyModels.Models.Audit;
using System.Collections.Generic;

namespace Belneno.Shared.LegacyModels.Models.Basics
{
    public class Basics : MediaBase
    {
        public Basics()
        {
            KPIs = new List<KPI>();
            Medias = new List<Media>();
            MediaMix = new List<MediaMixItem>();
            Contacts = new List<Contact>();
            Messages = new List<Message>();
            SocialMediaMetrics = new List<SocialMediaMetric>();
            ReachItems = new List<ReachItemDetailsViewModel>();
            MediaType = MediaTypes.Unknown;
            // The three roles are combined with bitwise OR, so a new instance carries all of them
            // at once.
            CustomerRoles = CustomerRoles.Belneno | CustomerRoles.Orvesto | CustomerRoles.Audit;
        }

        public string Description { get; set; }

        public AuditTable AuditTable { get; set; }

        public IList<KPI> KPIs { get; set; }

        public IList<Media> Medias { get; set; }

        public IList<MediaMixItem> MediaMix { get; set; }

        public IList<Contact> Contacts { get; set; }

        public IList<Message> Messages { get; set; }

        public IList<SocialMediaMetric> SocialMediaMetrics { get; set; }

        public IList<ReachItemDetailsViewModel> ReachItems { get; set; }
    }
}
