/*
 * Pairs a station's Id with its Name and nothing more.
 */
using System;

namespace Belneno.Shared.Models.Radio.Results
{
    public class StationResult
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
