/*
 * Carries the fields for creating a station, including uploaded image and logo files as IFormFile
 * and the Guids of related parent and child stations.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;

namespace Belneno.Shared.Models.Radio.Requests
{
    public class CreateStationRequest
    {
        public CreateStationRequest()
        {

        }

        public string Name { get; set; }
        public string DisplayName { get; set; }
        public StationType StationType { get; set; }
        public bool Commercial { get; set; }

        public short SortOrder { get; set; }

        public string Description { get; set; }
        public string LinkText { get; set; }
        public string LinkUrl { get; set; }
        public IFormFile ImageFile { get; set; }
        public IFormFile LogoFile { get; set; }
        /// <summary>
        /// Both relation collections start as empty lists rather than null, so a request with no
        /// relations can still be enumerated without checks.
        /// </summary>
        public ICollection<Guid> ParentIds { get; set; } = new List<Guid>();
        public ICollection<Guid> ChildIds { get; set; } = new List<Guid>();
    }
}
