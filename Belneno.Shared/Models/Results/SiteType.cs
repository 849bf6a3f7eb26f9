/*
 * Site levels with explicit numeric values and EnumMember names matching the member names.
 * Section, declared last, has the lowest value.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Belneno.Shared.Models.Results;

public enum SiteType
{
    [Description("Network")]
    [EnumMember(Value = "Network")]
    Network = 78,

    [Description("Site")]
    [EnumMember(Value = "Site")]
    Site = 83,

    [Description("Subsite")]
    [EnumMember(Value = "Subsite")]
    Subsite = 85,

    [Description("Section")]
    [EnumMember(Value = "Section")]
    Section = 69
}
