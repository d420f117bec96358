// Stands in for Xamarin.Forms.Xaml (no rendering): the parser of markup extensions such as
// {Binding Path, Mode=TwoWay, Converter={StaticResource k}, StringFormat='VENCE {0}'}.
using System;
using System.Collections.Generic;
using System.Text;

namespace Xamarin.Forms.Xaml
{
    internal sealed class MarkupNode
    {
        public string Name;                                   // "Binding", "x:Static", "local:MyExtension"
        public readonly List<object> Positional = new List<object>();   // string or MarkupNode
        public readonly List<KeyValuePair<string, object>> Named = new List<KeyValuePair<string, object>>();

        public object Get(string key, int position = -1)
        {
            foreach (var kv in Named) if (string.Equals(kv.Key, key, StringComparison.Ordinal)) return kv.Value;
            return position >= 0 && position < Positional.Count ? Positional[position] : null;
        }

        public override string ToString() => "{" + Name + "}";
    }

    internal static class MarkupParser
    {
        /// <summary>True when <paramref name="value"/> is a markup extension (and not the "{}" escape).</summary>
        public static bool IsMarkup(string value)
        {
            if (value == null) return false;
            var v = value.TrimStart();
            return v.StartsWith("{", StringComparison.Ordinal) && !v.StartsWith("{}", StringComparison.Ordinal);
        }

        public static string Unescape(string value)
        {
            var v = value?.TrimStart();
            return v != null && v.StartsWith("{}", StringComparison.Ordinal) ? v.Substring(2) : value;
        }

        public static MarkupNode Parse(string text)
        {
            int i = 0;
            var node = ParseNode(text, ref i);
            SkipWs(text, ref i);
            if (i != text.Length) throw new FormatException("Unexpected text after markup extension: " + text.Substring(i));
            return node;
        }

        static MarkupNode ParseNode(string s, ref int i)
        {
            SkipWs(s, ref i);
            if (i >= s.Length || s[i] != '{') throw new FormatException("Expected '{' in " + s);
            i++;
            SkipWs(s, ref i);
            int start = i;
            while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != '}' && s[i] != ',') i++;
            var node = new MarkupNode { Name = s.Substring(start, i - start) };
            if (node.Name.Length == 0) throw new FormatException("Missing markup extension name in " + s);
            SkipWs(s, ref i);
            while (i < s.Length && s[i] != '}')
            {
                if (s[i] == ',') { i++; SkipWs(s, ref i); continue; }
                object value;
                string key = null;
                if (s[i] == '{') value = ParseNode(s, ref i);
                else
                {
                    var first = ReadValue(s, ref i, out bool quoted);
                    SkipWs(s, ref i);
                    if (!quoted && i < s.Length && s[i] == '=')
                    {
                        key = first.Trim();
                        i++;
                        SkipWs(s, ref i);
                        if (i < s.Length && s[i] == '{') value = ParseNode(s, ref i);
                        else value = ReadValue(s, ref i, out _);
                    }
                    else value = quoted ? first : first.Trim();
                }
                if (key != null) node.Named.Add(new KeyValuePair<string, object>(key, value));
                else node.Positional.Add(value);
                SkipWs(s, ref i);
            }
            if (i >= s.Length) throw new FormatException("Missing '}' in " + s);
            i++;
            return node;
        }

        static string ReadValue(string s, ref int i, out bool quoted)
        {
            quoted = false;
            var sb = new StringBuilder();
            if (i < s.Length && (s[i] == '\'' || s[i] == '"'))
            {
                char q = s[i++];
                quoted = true;
                while (i < s.Length && s[i] != q)
                {
                    if (s[i] == '\\' && i + 1 < s.Length) i++;
                    sb.Append(s[i++]);
                }
                if (i >= s.Length) throw new FormatException("Unclosed quote in " + s);
                i++;
                return sb.ToString();
            }
            int depth = 0;
            while (i < s.Length)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length) { sb.Append(s[i + 1]); i += 2; continue; }
                if (c == '{') depth++;
                else if (c == '}') { if (depth == 0) break; depth--; }
                else if ((c == ',' || c == '=') && depth == 0) break;
                sb.Append(c);
                i++;
            }
            return sb.ToString();
        }

        static void SkipWs(string s, ref int i) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; }
    }
}
