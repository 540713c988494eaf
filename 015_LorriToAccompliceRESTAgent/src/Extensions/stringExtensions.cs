using System.Text.RegularExpressions;

namespace LorriTo.Accomplice.RESTAgent.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Wildcard match over the whole string: * matches any run of characters, including none,
        /// and ? matches exactly one; both match line breaks too. Every other character is escaped
        /// and matched literally. For example, "a*.txt" matches "abc.txt" but not "abc.txt.bak".
        /// </summary>
        public static bool Like(this string source, string pattern, bool ignorecase = true)
        {
            pattern = "^" + Regex.Escape(pattern).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return Regex.IsMatch(source,
                                 pattern,
                                 (ignorecase ? RegexOptions.IgnoreCase : RegexOptions.None) | RegexOptions.Singleline);
        }
    }
}
