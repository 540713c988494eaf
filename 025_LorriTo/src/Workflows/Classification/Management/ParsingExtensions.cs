namespace LorriTo.Workflows.Classification.Management
{
    internal static class ParsingExtensions
    {
        /// <summary>
        /// The integer the text holds, or the given default when it holds none.
        /// </summary>
        public static int ParseIntegerOrDefault(this string value, int defaultValue)
        {
            return int.TryParse(value, out var result) ? result : defaultValue;
        }
    }
}
