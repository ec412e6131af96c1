/*
 * Grants extra lightning damage as a demon statue mystery reward. The value comes from the
 * inherited ExtraElementTypeDamage, and RewardString inserts it as '+N' into a localized string.
 */
using System.Text;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{


    public class DemonStatueMysteryReward_ExtraLightningDamage : DemonStatueMysteryReward
    {


        public override RewardID RewardID => RewardID.DemonStatueMystery_ExtraLightningDamage;



        public override bool CanBeDemonStatueBonusReward => true;



        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_ExtraLightningDamage();
        }


        public override string RewardString
        {
            get
            {
                var stringBuilder = new StringBuilder();
                var damageSB = New.StringBuilder("+").Add(ExtraLightningDamage);
                // The empty builder receives the localized text first, and its [x] token is then
                // replaced by the '+N' text.
                stringBuilder.Add(GetString("Modifier_XLightningDamage")).Replace("[x]", damageSB);
                return stringBuilder.ToString();
            }
        }



        /// <summary>
        /// Arcane, fire, physical and poison rewards return the same inherited value, so all of
        /// them match for equal state.
        /// </summary>
        public override uint ExtraLightningDamage => ExtraElementTypeDamage;

    }

}
