/*
 * Defines the conversions every query model offers: an API request model, a flat value list and
 * key/value pairs, plus helpers. ToValueList(separator), ToValueString and the append overload
 * throw wherever the subclass's abstract version throws.
 */
using Belneno.Web.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Belneno.Web.Models.Queries
{
    public abstract class QueryBase<T>
    {
        public abstract T ToApiModel();

        public abstract IEnumerable<string> ToValueList();

        public abstract List<KeyValuePair<string, string>> ToKeyValueList();

        /// <summary>
        /// Appended pairs go after the subclass's pairs, added to the list the subclass just
        /// returned.
        /// </summary>
        public List<KeyValuePair<string, string>> ToKeyValueList(params KeyValuePair<string, string>[] append)
        {
            var queryValues = ToKeyValueList();
            queryValues.AddRange(append);
            return queryValues;
        }

        /// <summary>
        /// Returns the values with the separator as separate items between them, not as one joined
        /// string. For example, a, b, c with "|" gives a, |, b, |, c, and no values give an empty
        /// list.
        /// </summary>
        public IEnumerable<string> ToValueList(string separator)
        {
            var queryValues = ToValueList();
            var valueString = new List<string>();
            for (var i = 0; i < queryValues.Count(); i++)
            {
                valueString.Add(queryValues.ElementAt(i));
                if (i < queryValues.Count() - 1)
                    valueString.Add(separator);
            }
            return valueString;
        }

        public string AsQuery()
        {
            return this.ObjectAsQueryString();
        }

        public string ToValueString()
        {
            return string.Join(", ", ToValueList());
        }
    }

}
