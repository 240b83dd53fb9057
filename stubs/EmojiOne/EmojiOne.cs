// Stand-in for the EmojiOne library (not served here). Only the member the kiosk calls:
// ToShort, which turns emojis into their shortcodes. The kiosk passes it country flags, so this
// turns each flag (a pair of regional indicator letters) into ":flag_xx:" and leaves any other
// text as it is.
using System.Text;

namespace EmojiOne
{
    public static class EmojiOne
    {
        private const int RegionalIndicatorA = 0x1F1E6;

        public static string ToShort(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }

            var result = new StringBuilder();
            for (var i = 0; i < str.Length; i += char.IsSurrogatePair(str, i) ? 2 : 1)
            {
                var first = char.ConvertToUtf32(str, i);
                var next = i + 2 < str.Length && IsRegionalIndicator(first) ? char.ConvertToUtf32(str, i + 2) : 0;
                if (IsRegionalIndicator(first) && IsRegionalIndicator(next))
                {
                    result.Append(":flag_").Append(Letter(first)).Append(Letter(next)).Append(':');
                    i += 2;
                }
                else
                {
                    result.Append(char.ConvertFromUtf32(first));
                }
            }
            return result.ToString();
        }

        private static bool IsRegionalIndicator(int codePoint) => codePoint >= RegionalIndicatorA && codePoint < RegionalIndicatorA + 26;

        private static char Letter(int codePoint) => (char)('a' + codePoint - RegionalIndicatorA);
    }
}
