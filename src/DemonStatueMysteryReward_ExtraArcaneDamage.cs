/*
 * Grants extra arcane damage as a demon statue mystery reward. The value comes from the inherited
 * ExtraElementTypeDamage, and RewardString inserts it as '+N' into a localized string.
 */
using System.Text;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{


    public class DemonStatueMysteryReward_ExtraArcaneDamage : DemonStatueMysteryReward
    {


        public override RewardID RewardID => RewardID.DemonStatueMystery_ExtraArcaneDamage;



        public override bool CanBeDemonStatueBonusReward => true;



        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_ExtraArcaneDamage();
        }


        public override string RewardString
        {
            get
            {
                var stringBuilder = new StringBuilder();
                var damageSB = New.StringBuilder("+").Add(ExtraArcaneDamage);
                // stringBuilder starts empty, so after Add it holds only the localized text, whose
                // [x] token is then swapped for the '+N' text.
                stringBuilder.Add(GetString("Modifier_XArcaneDamage")).Replace("[x]", damageSB);
                return stringBuilder.ToString();
            }
        }



        /// <summary>
        /// Fire, lightning, physical and poison rewards return the same inherited value, so all of
        /// them match for equal state.
        /// </summary>
        public override uint ExtraArcaneDamage => ExtraElementTypeDamage;

    }

}
