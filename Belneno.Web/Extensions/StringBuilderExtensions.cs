/*
 * Conditional StringBuilder appends that return the same builder, so calls can be chained.
 */
using System.Text;

namespace Belneno.Web.Extensions;

public static class StringBuilderExtensions
{
    public static StringBuilder AppendIf(this StringBuilder builder, bool condition, string? value)
        => condition ? builder.Append(value) : builder;

    /// <summary>
    /// Always appends one of the two texts; a null one adds nothing.
    /// </summary>
    public static StringBuilder AppendIfElse(this StringBuilder builder, bool condition, string? appendText, string? otherwise)
        => builder.Append(condition ? appendText : otherwise);
}
