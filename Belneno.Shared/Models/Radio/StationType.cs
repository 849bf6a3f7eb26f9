/*
 * Station kinds whose EnumMember values serialize each member under its own name. Numeric values
 * are explicit and not in declaration order, so changing them changes any numeric form of the
 * enum.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Belneno.Shared.Models.Radio
{
    public enum StationType
    {
        [Description("Missing")]
        [EnumMember(Value = "Missing")]
        Missing = 45,
        [Description("Total")]
        [EnumMember(Value = "Total")]
        Total = 84,
        [Description("Network")]
        [EnumMember(Value = "Network")]
        Network = 78,
        [Description("SR")]
        [EnumMember(Value = "SR")]
        SR = 80,
        [Description("Station")]
        [EnumMember(Value = "Station")]
        Station = 83
    }
}
