/*
 * Alert kinds that serialize as lowercase strings; numbering starts at 1, so zero matches none.
 */
using System.Runtime.Serialization;

namespace Belneno.Web.Enums;

public enum Alert {
    [EnumMember(Value = "error")]
    Error = 1,
    [EnumMember(Value = "success")]
    Success,
    [EnumMember(Value = "warning")]
    Warning,
    [EnumMember(Value = "info")]
    Info,
    [EnumMember(Value = "question")]
    Question
}
