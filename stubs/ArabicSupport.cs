// Stand-in for the right-to-left text fixer (ArabicSupport): puts the text in right-to-left visual
// order; letters are not shaped.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str, bool showTashkeel)
        {
            var elements = StringInfo.GetTextElementEnumerator(str);
            var parts = new List<string>();
            while (elements.MoveNext()) parts.Add(elements.GetTextElement());
            return string.Concat(Enumerable.Reverse(parts));
        }
    }
}
