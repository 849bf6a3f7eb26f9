using System.ComponentModel;
using System.Reflection;

namespace Belneno.Web.Extensions;

public static class EnumExtensions
{
    /// <summary>
    /// The member's Description attribute, or its name when it has none.
    /// </summary>
    public static string GetDescription(this Enum value)
        => value.GetType().GetField(value.ToString())?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? value.ToString();

    /// <summary>
    /// A type code character as the enum member of that number, e.g. 'D' (68) gives Digital.
    /// </summary>
    public static T ToEnum<T>(this char code) where T : struct, Enum => (T)Enum.ToObject(typeof(T), (int)code);

    /// <summary>The member name in lower case, e.g. SortDirections.Desc gives "desc".</summary>
    public static string ToLoweredString(this Enum value) => value.ToString().ToLower();
}
