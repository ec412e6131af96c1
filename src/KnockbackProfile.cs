/*
 * Holds a knockback strength's rank, push force and localised name, and maps its profile ID to a
 * localised modifier label through the inherited string lookup.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class KnockbackProfile : TallowBehaviour
    {
        public KnockbackProfileID profileID;
        public LanguageString languageString_name;
        public byte rank;
        public Vector2 force;

        public string Name { get { return languageString_name.LocalisedString; } }

        public string NameForItemModifier
        {
            get
            {
                switch(profileID)
                {
                    case KnockbackProfileID.Weak: return GetString("Modifier_Knockback_Minor");
                    case KnockbackProfileID.Strong: return GetString("Modifier_Knockback_Strong");
                    case KnockbackProfileID.Super: return GetString("Modifier_Knockback_Mega");
                    // Any ID other than Weak, Strong or Super gets this placeholder text instead
                    // of a looked-up string.
                    default: return "<KnockbackName>";
                }
            }
        }
    }
}
