/*
 * Extension method that turns a Uri's query string into a dictionary from parameter name to value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RennoVik.Core.Entities.Util
{
    public static class UriHelper
    {
        public static Dictionary<string, string> DecodeQueryParameters(this Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException("uri");

            if (uri.Query.Length == 0)
                return new Dictionary<string, string>();

            // Splits on & or ; and then on =. A value that holds = is rejoined, a name with no
            // value maps to an empty string, and repeated names are joined with commas. For
            // example, ?a=1&a=2&b=x=y gives a=1,2 and b=x=y. Values keep the escaped form that
            // Uri.Query returns.
            return uri.Query.TrimStart('?')
                            .Split(new[] { '&', ';' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(parameter => parameter.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries))
                            .GroupBy(parts => parts[0],
                                     parts => parts.Length > 2 ? string.Join("=", parts, 1, parts.Length - 1) : (parts.Length > 1 ? parts[1] : ""))
                            .ToDictionary(grouping => grouping.Key, grouping => string.Join(",", grouping));
        }
    }
}
