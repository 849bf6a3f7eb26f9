/*
 * Inherits all station creation fields and adds the Id of the station to update.
 */
using System;

namespace Belneno.Shared.Models.Radio.Requests
{
    public class UpdateStationRequest : CreateStationRequest
    {
        public Guid Id { get; set; }
    }
}
