/*
 * Accumulates space-separated class names in a StringBuilder. Each append writes its text plus a
 * trailing space, and GetClass trims that last space off.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Belneno.Web.Utilities
{
    public class ClassBuilder : IClassBuilder
    {
        private const char delimiter = ' ';
        private StringBuilder builder = new();
        private string? classNames;

        public void Append(string? value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                builder.Append(value).Append(delimiter);
            }
        }

        public void AppendIf(bool condition, string? value)
        {
            if (condition && !string.IsNullOrEmpty(value))
            {
                builder.Append(value).Append(delimiter);
            }
        }

        public void Append(IEnumerable<string> values)
        {
            // Joins the values with spaces and adds the trailing delimiter; an empty sequence
            // writes nothing.
            if (values.Any())
            {
                builder.Append(string.Join(delimiter.ToString(), values)).Append(delimiter);
            }
        }

        /// <summary>
        /// Does not clear the builder, so later appends add to the same text. For example,
        /// Append("btn") followed by Append(new[] { "a", "b" }) gives "btn a b", and with nothing
        /// appended the result is empty.
        /// </summary>
        public string? GetClass()
        {
            classNames = builder.ToString().TrimEnd();
            return classNames;
        }
    }
}
