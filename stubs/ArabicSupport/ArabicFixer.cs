// Stand-in for the ArabicSupport Unity plug-in: ArabicFixer.Fix, written for this game. Unity's
// TextMesh and GUIText draw characters one by one, left to right, without shaping, so Fix gives
// each Arabic letter its presentation form and orders the text for left-to-right drawing.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // Letters that join only to the letter before them; they end a joined run.
        const string RightJoining = "\u0622\u0623\u0624\u0625\u0627\u0629\u062F\u0630\u0631\u0632\u0648\u0649";
        const string Alefs = "\u0622\u0623\u0625\u0627";
        const char Lam = '\u0644', Tatweel = '\u0640';

        static Dictionary<char, int> firstForm;

        /// <summary>The isolated form of each letter in Arabic Presentation Forms-B; the final,
        /// initial and medial forms follow it. Hamza has one form, right-joining letters two and
        /// the others four.</summary>
        static Dictionary<char, int> FirstForm
        {
            get
            {
                if (firstForm != null) return firstForm;
                firstForm = new Dictionary<char, int>();
                int code = 0xFE80;
                for (char c = '\u0621'; c <= '\u064A'; c++)
                {
                    if (c > '\u063A' && c < '\u0641') continue;
                    firstForm[c] = code;
                    code += c == '\u0621' ? 1 : RightJoining.IndexOf(c) >= 0 ? 2 : 4;
                }
                return firstForm;
            }
        }

        static bool IsHaraka(char c) { return c >= '\u064B' && c <= '\u0652' || c == '\u0670'; }
        static bool IsLetter(char c) { return FirstForm.ContainsKey(c) || c == Tatweel; }
        static bool JoinsBoth(char c) { return IsLetter(c) && c != '\u0621' && RightJoining.IndexOf(c) < 0; }
        static bool IsArabic(char c) { return c >= '\u0600' && c <= '\u06FF' || c >= '\uFB50' && c <= '\uFEFC'; }

        static bool IsRightToLeft(char c) { return IsArabic(c) && !(c >= '\u0660' && c <= '\u0669'); }

        static bool IsLeftToRight(char c)
        {
            return c >= '0' && c <= '9' || c >= '\u0660' && c <= '\u0669' || char.IsLetter(c) && !IsArabic(c);
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(str)) return str;
            StringBuilder text = new StringBuilder();
            bool arabic = false;
            foreach (char c in str)
            {
                arabic |= IsLetter(c);
                if (useHinduNumbers && c >= '0' && c <= '9') text.Append((char)('\u0660' + (c - '0')));
                else if (showTashkeel || !IsHaraka(c)) text.Append(c);
            }
            if (!arabic) return text.ToString();
            string[] lines = text.ToString().Split('\n');
            for (int i = 0; i < lines.Length; i++) lines[i] = Reorder(Shape(lines[i]));
            return string.Join("\n", lines);
        }

        // The letter beside position i in the given direction, passing over harakat.
        static char Beside(string s, int i, int step)
        {
            for (i += step; i >= 0 && i < s.Length; i += step)
                if (!IsHaraka(s[i])) return s[i];
            return '\0';
        }

        static string Shape(string s)
        {
            StringBuilder shaped = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (!FirstForm.ContainsKey(c))
                {
                    shaped.Append(c);
                    continue;
                }
                bool joinsBefore = JoinsBoth(Beside(s, i, -1));
                char next = Beside(s, i, 1);
                if (c == Lam && Alefs.IndexOf(next) >= 0)
                {
                    int alef = s.IndexOf(next, i + 1);
                    shaped.Append((char)(0xFEF5 + 2 * Alefs.IndexOf(next) + (joinsBefore ? 1 : 0)));
                    shaped.Append(s, i + 1, alef - i - 1);
                    i = alef;
                    continue;
                }
                bool joinsAfter = JoinsBoth(c) && IsLetter(next);
                int form = joinsBefore && joinsAfter ? 3 : joinsBefore ? 1 : joinsAfter ? 2 : 0;
                shaped.Append((char)(FirstForm[c] + form));
            }
            return shaped.ToString();
        }

        static char Mirror(char c)
        {
            int i = "()[]{}<>".IndexOf(c);
            return i < 0 ? c : ")(][}{><"[i];
        }

        /// <summary>The line reads from the right: its pieces are reversed, each letter keeping its
        /// harakat after it, while runs of Latin letters and digits keep their reading order.</summary>
        static string Reorder(string s)
        {
            List<string> pieces = new List<string>();
            int i = 0;
            while (i < s.Length)
            {
                int end = i + 1;
                while (end < s.Length && IsHaraka(s[end])) end++;
                if (IsLeftToRight(s[i]))
                {
                    int last = end;
                    for (int j = end; j < s.Length && !IsRightToLeft(s[j]); j++)
                        if (IsLeftToRight(s[j])) last = j + 1;
                    end = last;
                    pieces.Add(s.Substring(i, end - i));
                }
                else pieces.Add(Mirror(s[i]) + s.Substring(i + 1, end - i - 1));
                i = end;
            }
            pieces.Reverse();
            return string.Concat(pieces);
        }
    }
}
