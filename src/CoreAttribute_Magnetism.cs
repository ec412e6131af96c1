/*
 * Picks the strongest magnetism among a creature's alterants, names it in the localised label and
 * pushes it to the creature body's magnetism puller. HardRecalculate keeps the alterants with a
 * non-zero strength. SoftRecalculate selects the greatest and then applies it, so every soft pass
 * also updates the body when one is reachable.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_Magnetism : CoreAttribute
    {
        public MagnetismStrength strength;

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.Magnetism;
            }
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder stringBuilder = New.StringBuilder(GetString("CoreAttribute_Magnetism"));
            
                // A zero strength reads as a grey "None". Otherwise MagnetismName supplies the
                // light-blue text.
                if (strength != 0)
                    stringBuilder.Replace("[x]", strength.MagnetismName().WrapAsLightBlueForCoreAttribute());
                else
                    stringBuilder.Replace("[x]", CanvasMenu.WrapStringAsGrey(GetString("COMMON_None")));

                return stringBuilder.ToString();
            }
        }

        public override void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
        {
            alterants.Clear();

            foreach (Alterant alterant in trackerAlterants)
                if (alterant.MagnetismStrength != 0)
                    alterants.Add(alterant);

            SoftRecalculate(alterantUser);
        }

        public override void SoftRecalculate(IAlterantUser alterantUser)
        {
            strength = MagnetismStrength.Null;

            foreach (Alterant alterant in alterants)
            {
                MagnetismStrength newStrength = alterant.MagnetismStrength;

                if (newStrength != 0)
                {
                    // Only a strictly greater strength replaces the current pick, so the strongest
                    // alterant decides the result.
                    if (strength == 0 || newStrength > strength)
                        strength = newStrength;
                }
            }

            // The null-conditional chain yields null if the creature struct or its creature is
            // missing. The bool test below then skips the body update entirely.
            var ourCreatureBody = alterantUser.ThisCreatureStruct?.creature?.body;

            if (ourCreatureBody)
            {
                // Clearing to zero only updates a puller the body already has. A non-zero strength
                // is set through MagnetismPuller directly.
                if (strength == 0)
                {
                    if (ourCreatureBody.HasMagnetismPuller)
                        ourCreatureBody.MagnetismPuller.SetStrength(strength);
                }
                else
                {
                    ourCreatureBody.MagnetismPuller.SetStrength(strength);
                }
            }
        }
    }
}
