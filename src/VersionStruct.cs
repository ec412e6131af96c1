/*
 * Serialisable version record: three number parts, an optional letter, a release channel and
 * stability, a game struct version and two permission flags. It builds display strings such as
 * 1.2.3 or 1.2.3b, and appends a channel label for alpha and beta.
 */
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
    [System.Serializable]
    public class VersionStruct : TallowClass
    {
        public const int VersionLetterMaxLength = 3;
        public ushort bigNumber;
        public ushort mediumNumber;
        public ushort littleNumber;
        public string letter;
        public VersionChannel channel;
        public Stability stability;

		[Header("GameStructVersion")]
        public ushort gameStructVersion;

        [Header("Allow?")]
        public bool allowInternetGames;
        public bool allowChangingLanguage;

        /// <summary>
        /// Example: bigNumber 1 and mediumNumber 4 give "1.4.x" here and "1.4" from the next
        /// method.
        /// </summary>
        public string GetString_BigDotMediumDotX() { return New.StringBuilder(bigNumber).Add(".").Add(mediumNumber).Add(".x").ToString(); }
        public string GetString_BigDotMedium() { return New.StringBuilder(bigNumber).Add(".").Add(mediumNumber).ToString(); }

        public string GetString_NumbersOnly(bool appendLetter)
        {
            string dot = ".";
            StringBuilder result = New.StringBuilder(bigNumber).Add(dot).Add(mediumNumber).Add(dot).Add(littleNumber);
            if(appendLetter)
            {
                // Example: numbers 1, 2, 3 with letter b give 1.2.3b when asked and 1.2.3
                // otherwise.
                result.Add(letter);
            }

            return result.ToString();
        }

        public string GetString_XXXAndExtras(bool appendLetter)
        {
            StringBuilder string_versionXXXAndExtras = New.StringBuilder(GetString_NumbersOnly(appendLetter));
            bool addCloseBracket = false;

            Database db = Database.Global;
            // Alpha adds the alpha word and the early-access label, each after a grey slash; beta
            // adds the beta word in parentheses; any other channel leaves the plain number.
            if(channel == VersionChannel.Alpha)
            {
                addCloseBracket = false;
                string dash = "  <color=#606060>/</color>  ";
                string word_alpha = GetString("Version_Alpha").UppercaseFirstLetter();
                string word_earlyAccess = game.CurrentLanguage.EarlyAccess;
                string_versionXXXAndExtras.Add(dash).Add(word_alpha).Add(dash).Add(word_earlyAccess);
            }
            else if(channel == VersionChannel.Beta)
            {
                addCloseBracket = true;
                // This lookup uses the local Database reference and the alpha one the inherited
                // GetString; both resolve to Database.Global.
                string_versionXXXAndExtras.Add("  (").Add(db._GetString("Version_Beta"));
            }

            if(addCloseBracket)
            {
                string_versionXXXAndExtras.Add(")");
            }

            return string_versionXXXAndExtras.ToString();
        }
    }
}
