/*
 * Builds a skill's display line: the localised name, a colon and space, then the per-rank values
 * joined with " / ". The whole value list is wrapped in the faded colour, and the value whose
 * 1-based position equals currentRank is also wrapped in the highlight colour. For example, words
 * {"5","10","15"} at rank 2 give the name, then the faded tag, 5 / the highlighted 10 / 15, then
 * the closing tag. Rank 0, or a rank above words.Length, highlights nothing.
 */
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
    public struct SkillDetail
    {
        public LanguageString   languageString_name;
        public string[]         words;

        public SkillDetail(LanguageString newLangString_name, string[] newWords)
        {
            languageString_name     = newLangString_name;
            words                   = newWords;
        }

        public string GetNameAndNumbersAsString(byte currentRank)
        {
            StringBuilder sb            = new StringBuilder();
            StringBuilder sb2           = new StringBuilder();
            Database      db            = Database.Global;
            sb.Add(languageString_name.LocalisedString).AddColonAndSpace();

            string[] wordsWithRankHighlights = new string[words.Length];
            for (int i = 0; i < words.Length; ++i)
            {
                sb2.Clear();

                bool applyRankHighlight = currentRank == (i + 1);
                if (applyRankHighlight)
                {
                    sb2.Add(db.color_skillDetailNumberSelected.ToColorTag());
                }
                sb2.Add(words[i]);
                if (applyRankHighlight)
                {
                    sb2.Add("</color>");
                }

                wordsWithRankHighlights[i] = sb2.ToString();
            }
            sb.Add(db.color_skillDetailNumberFaded.ToColorTag()).Add(string.Join(" / ", wordsWithRankHighlights)).Add("</color>");
            return sb.ToString();
        }
    }
}
