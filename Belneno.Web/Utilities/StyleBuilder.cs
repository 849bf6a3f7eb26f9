/*
 * Collects inline CSS declarations into one semicolon-separated string and skips null or empty
 * values.
 */
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace Belneno.Web.Utilities;

public class StyleBuilder : IStyleBuilder
{
    private const char delimiter = ';';
    
    private readonly StringBuilder builder = new StringBuilder();
    private string styles = null;

    public void Append(string value)
    {
        if (!string.IsNullOrEmpty(value))
            builder.Append(value).Append(delimiter);
    }

    public void AppendIf(bool condition, string value)
    {
        if (condition && !string.IsNullOrEmpty(value))
            builder.Append(value).Append(delimiter);
    }

    public void Append(IEnumerable<string> values)
    {
        if (values.Any())
            builder.Append(string.Join(delimiter, values)).Append(delimiter);
    }

    public string GetStyle()
    {
        // TrimEnd() removes only whitespace, so the trailing delimiter stays: Append("color:red")
        // followed by Append("margin:0") gives "color:red;margin:0;".
        styles = builder.ToString().TrimEnd();
        return styles;
    }
}
