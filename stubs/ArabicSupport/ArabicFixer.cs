// Stand-in for the Arabic plug-in (UnityArabicSupport.ArabicFixer): contextual letter forms, right to left.
using System.Collections.Generic;
using System.Text;

namespace UnityArabicSupport
{
	public class ArabicFixer
	{
		// Letters U+0621..U+063A and U+0641..U+064A in order, with how many presentation forms each has in
		// Arabic Presentation Forms-B (from U+FE80, consecutive: isolated, final[, initial, medial]).
		// 1 = hamza (never joins), 2 = joins only to the letter before it, 4 = joins on both sides.
		const string FormCounts0621 = "12222424244444222244444444";
		const string FormCounts0641 = "4444444224";
		const char Lam = '\u0644';
		const char Tatweel = '\u0640';

		static readonly Dictionary<char, int> firstForm = new Dictionary<char, int>();
		static readonly Dictionary<char, int> formCount = new Dictionary<char, int>();

		static ArabicFixer()
		{
			int form = 0xFE80;
			for (int i = 0; i < FormCounts0621.Length; i++) form = AddLetter((char)(0x0621 + i), FormCounts0621[i] - '0', form);
			for (int i = 0; i < FormCounts0641.Length; i++) form = AddLetter((char)(0x0641 + i), FormCounts0641[i] - '0', form);
		}

		static int AddLetter(char letter, int count, int form)
		{
			firstForm[letter] = form;
			formCount[letter] = count;
			return form + count;
		}

		// Lam followed by one of these alefs becomes one ligature: isolated form, final form is +1.
		static int LamAlef(char alef)
		{
			switch (alef)
			{
				case '\u0622': return 0xFEF5;
				case '\u0623': return 0xFEF7;
				case '\u0625': return 0xFEF9;
				case '\u0627': return 0xFEFB;
			}
			return 0;
		}

		// Harakat and other marks sit on a letter and do not break the joining.
		static bool IsMark(char c)
		{
			return (c >= '\u064B' && c <= '\u065F') || c == '\u0670';
		}

		static bool IsJoining(char c)
		{
			return c == Tatweel || formCount.ContainsKey(c);
		}

		static bool JoinsForward(char c)
		{
			return c == Tatweel || (formCount.ContainsKey(c) && formCount[c] == 4);
		}

		public static string Fix(string str)
		{
			if (string.IsNullOrEmpty(str)) return str;
			string[] lines = str.Split('\n');
			for (int i = 0; i < lines.Length; i++) lines[i] = Reverse(Shape(lines[i]));
			return string.Join("\n", lines);
		}

		static int Next(string s, int i)
		{
			for (i++; i < s.Length && IsMark(s[i]); i++) { }
			return i;
		}

		static string Shape(string s)
		{
			StringBuilder result = new StringBuilder(s.Length);
			char previous = '\0';
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (IsMark(c)) { result.Append(c); continue; }
				int next = Next(s, i);
				char following = next < s.Length ? s[next] : '\0';
				bool joinsBefore = JoinsForward(previous) && IsJoining(c);
				if (c == Lam && LamAlef(following) != 0)
				{
					result.Append((char)(LamAlef(following) + (joinsBefore ? 1 : 0)));
					for (int m = i + 1; m < next; m++) result.Append(s[m]);
					previous = following;
					i = next;
					continue;
				}
				bool joinsAfter = JoinsForward(c) && IsJoining(following);
				previous = c;
				if (!formCount.ContainsKey(c)) { result.Append(c); continue; }
				int form = firstForm[c];
				if (joinsBefore && joinsAfter) form += 3;
				else if (joinsAfter) form += 2;
				else if (joinsBefore) form += 1;
				result.Append((char)form);
			}
			return result.ToString();
		}

		// Right to left: the line is reversed, but a letter keeps its marks after it and runs of
		// left-to-right text (Latin letters, digits) keep their own order.
		static string Reverse(string s)
		{
			List<string> pieces = new List<string>();
			int i = 0;
			while (i < s.Length)
			{
				int start = i;
				if (IsLeftToRight(s[i]))
					while (i < s.Length && (IsLeftToRight(s[i]) || (s[i] == ' ' || s[i] == '.' || s[i] == ',') && i + 1 < s.Length && IsLeftToRight(s[i + 1]))) i++;
				else
					for (i++; i < s.Length && IsMark(s[i]); i++) { }
				pieces.Add(s.Substring(start, i - start));
			}
			pieces.Reverse();
			return string.Concat(pieces);
		}

		static bool IsLeftToRight(char c)
		{
			return char.IsLetterOrDigit(c) && !(c >= '\u0600' && c <= '\u06FF') && !(c >= '\uFB50' && c <= '\uFEFF');
		}
	}
}
