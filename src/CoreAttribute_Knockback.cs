/*
 * Chooses the strongest knockback profile among a creature's alterants and names it in the
 * localised label. HardRecalculate keeps the alterants that carry a profile, and SoftRecalculate
 * picks the one with the highest rank. With none, profile stays null and the label reads a grey
 * "None".
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_Knockback : CoreAttribute
    {
        public KnockbackProfile profile;

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.Knockback;
            }
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Add(GetString("CoreAttribute_Knockback"));

                // Tests profile through the type's implicit bool conversion, so a null profile
                // falls through to the grey "None" text.
                if (profile)
                    stringBuilder.Replace("[x]", profile.NameForItemModifier.WrapAsLightBlueForCoreAttribute());
                else
                    stringBuilder.Replace("[x]", CanvasMenu.WrapStringAsGrey(GetString("COMMON_None")));

                return stringBuilder.ToString();
            }
        }

        public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
        {
            alterants.Clear();

            foreach (Alterant alterant in trackerAlterants)
                if (alterant.KnockbackProfile != null)
                    alterants.Add(alterant);

            SoftRecalculate(alterantUser);
        }

        public override void SoftRecalculate(IAlterantUser alterantUser)
        {
            // Cleared first so that a profile from alterants removed since the last pass cannot
            // survive.
            profile = null;

            foreach (Alterant alterant in alterants)
            {
                if (alterant.KnockbackProfile != null)
                {
                    // Only a strictly greater rank replaces the current pick, so of two profiles
                    // with equal rank the first in the list wins.
                    if (profile == null || alterant.KnockbackProfile.rank > profile.rank)
                        profile = alterant.KnockbackProfile;
                }
            }
        }
    }
}
