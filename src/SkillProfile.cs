/*
 * Holds a skill's id, icon and language strings, exposing the name and description through their
 * LocalisedString values.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class SkillProfile : TallowBehaviour
    {
        [Header("Skill Profile")]
        public SkillID          skillID;
        public LanguageString   languageString_name;
        public LanguageString   languageString_description;
        public Sprite           icon;

        public string Name          { get { return languageString_name.LocalisedString; } }
        public string Description   { get { return languageString_description.LocalisedString; } }
    }
}
