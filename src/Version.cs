/*
 * Describes one game version: it formats the version number into localised titles by replacing the
 * [number] token, and supplies release notes. Notes come from the changelog text asset when one is
 * assigned, otherwise from the inspector text, and pass through VersionNoteParser either way.
 */
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
    public class Version : TallowBehaviour
    {
        [Header("Version")]
        public VersionStruct versionStruct;
        public Date date;
        public CategoryItemGroup categoryItemGroup;
        public TextAsset changelogTextAsset;
        [SerializeField]
        [TextArea(1, 20)]
        private string versionNotes;

        public string GetString_VersionXXX(bool appendLetter)
        {
            // The number only appears if the localised template contains the [number] token.
            return New.StringBuilder(GetString("Title_VersionXXX"))
                      .Replace("[number]", GetString_XXX(appendLetter))
                      .ToString();
        }

        public string GetString_VersionXXXAndExtras(bool appendLetter)
        {
            return New.StringBuilder(GetString("Title_VersionXXX"))
                      .Replace("[number]", versionStruct.GetString_XXXAndExtras(appendLetter))
                      .ToString();
        }

        public string GetString_XXX(bool appendLetter)
        {
            return versionStruct.GetString_NumbersOnly(appendLetter);
        }

        public string GetString_vXXX(bool appendLetter)
        {
            return New.StringBuilder(GetString("Version_vXXX"))
                      .Replace("[number]", GetString_XXX(appendLetter))
                      .ToString();
        }

        public string Notes
        {
            get
            {
                string final;
                if(changelogTextAsset)
                {
                    final = changelogTextAsset.text;
                }
                else
                {
                    final = versionNotes;
                }

                return VersionNoteParser.ParseNote(final);
            }
        }

        public bool HasNotes
        {
            get
            {
                // True whenever a changelog asset is assigned, even one with empty text.
                return changelogTextAsset || Has.Length(versionNotes);
            }
        }
    }
}
