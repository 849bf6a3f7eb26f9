/*
 * Upload sources; the member named Missing serializes and displays as FTP through EnumMember and
 * Description.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Belneno.Shared.Models.Exchange
{
    public enum UploadType
    {
        [Description("FTP")]
        [EnumMember(Value = "FTP")]
        Missing = 70,
        [Description("GA")]
        [EnumMember(Value = "GA")]
        GoogleAnalytics = 71
    }
}
