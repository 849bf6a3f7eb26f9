/*
 * Reports the Year and Week, both as shorts, that an import concerns.
 */
namespace Belneno.Shared.Models.Radio.Results
{
    public class ImportStationReachResult 
    {
        public short Year { get; set; }
        public short Week { get; set; }
    }
}
