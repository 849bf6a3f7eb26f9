/*
 * A region found by search; QueryCode puts "r" before Code, so "12" becomes "r12".
 */
namespace Belneno.Web.Models
{
    public class RegionSearchHit
    {
        public string AregionCode { get; set; }
        public string QueryCode => "r" + Code;
        public string Code { get; set; }
        public string DisplayName { get; set; }
    }
}
