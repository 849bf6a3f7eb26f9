using System.ComponentModel;
using System.Reflection;

namespace Belneno.Web.Extensions;

public static class EnumExtensions
{
    /// <summary>The member name in lower case, e.g. SortDirections.Desc gives "desc".</summary>
    public static string ToLoweredString(this Enum value) => value.ToString().ToLower();

    /// <summary>The member's [Description], or its name when it has none.</summary>
    public static string GetDescription(this Enum value) =>
        value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();
}
