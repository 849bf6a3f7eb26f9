/*
 * Inherits every create field and adds the Id of the reach record to change.
 */
using System;

namespace Belneno.Shared.Models.Radio.Requests
{
    public class UpdateStationReachRequest : CreateStationReachRequest
    {
        public Guid Id { get; set; }
    }
}
