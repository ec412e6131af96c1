/*
 * Potion that applies the configured buff for potionDuration seconds through the creature's debuff
 * system. Its skill details list that duration.
 */
using System;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    public class PotionBehaviour_GenericBuffGranter : PotionBehaviour
    {
        [Header ("Generic Buff Granter")]

        public BuffProfile buffProfile;
        public LanguageString languageString_description;

        protected override void _OnConsumePotion(SimpleItemStruct itemStruct, CreatureStruct parentCreatureStruct)
        {
            bool displaySelfInflicted = false;

            // The buff is applied with no source item and without the self-inflicted display.
            parentCreatureStruct.ApplyDebuff(new DamageProfile_Debuff(buffProfile.debuffID, potionDuration), true, default(InventoryItemID), displaySelfInflicted);
        }

        public override SkillDetail[] SkillDetails
        {
            get
            {
                // [number] in the localized seconds text is replaced by potionDuration.
                StringBuilder duration = new StringBuilder().Add(GetString("COMMON_XSeconds")).Replace("[number]", potionDuration);

                return new SkillDetail[]
                {
                    new SkillDetail(db.GetLanguageString("COMMON_Duration"), new string[] { duration.ToString() })
                };
            }
        }
    }
}
