namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// Text helpers of the printed forms.
    /// </summary>
    public static class ReportHelper
    {
        /// <summary>
        /// The text without its commas when <paramref name="remove"/> is set, e.g. "г. Москва, ул. Мира"
        /// gives "г. Москва ул. Мира"; otherwise the text as it is.
        /// </summary>
        public static string RemoveCommas(string text, bool remove)
        {
            return remove && text != null ? text.Replace(",", string.Empty) : text;
        }

        /// <summary>
        /// The beginning of the text that fits in <paramref name="maxLength"/> characters, broken at
        /// whitespace (at <paramref name="maxLength"/> itself when the beginning has none).
        /// </summary>
        public static string GetFirstTillWhitespace(string text, int maxLength)
        {
            return text.Substring(0, BreakAt(text, maxLength)).TrimEnd();
        }

        /// <summary>
        /// The text after the part GetFirstTillWhitespace takes, without its leading whitespace.
        /// </summary>
        public static string GetRestFromWhitespace(string text, int maxLength)
        {
            return text.Substring(BreakAt(text, maxLength)).TrimStart();
        }

        private static int BreakAt(string text, int maxLength)
        {
            if (text.Length <= maxLength)
            {
                return text.Length;
            }
            for (var i = maxLength; i > 0; i--)
            {
                if (char.IsWhiteSpace(text[i]))
                {
                    return i;
                }
            }
            return maxLength;
        }
    }
}
