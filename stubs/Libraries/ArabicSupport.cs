// Stand-in for the ArabicSupport text fixer: with useHinduNumbers the digits 0-9 become
// Arabic-Indic digits; letters are returned as they are (no reshaping).
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (str == null || !useHinduNumbers) return str;
            var sb = new StringBuilder(str.Length);
            foreach (char c in str) sb.Append(c >= '0' && c <= '9' ? (char)('\u0660' + (c - '0')) : c);
            return sb.ToString();
        }
    }
}
