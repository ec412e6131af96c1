/*
 * Grants extra boomerang damage as a demon statue mystery reward. The amount is the inherited
 * ExtraWeaponDamage, and RewardString puts it as '+N' into the localized boomerang-damage string.
 */
using System.Text;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{


    public class DemonStatueMysteryReward_ExtraBoomerangDamage : DemonStatueMysteryReward
    {


        public override RewardID RewardID => RewardID.DemonStatueMystery_ExtraBoomerangDamage;



        public override bool CanBeDemonStatueBonusReward => true;



        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_ExtraBoomerangDamage();
        }


        public override string RewardString
        {
            get
            {
                var stringBuilder = new StringBuilder();
                var damageSB = New.StringBuilder("+").Add(ExtraBoomerangDamage);
                // The empty builder receives the localized text first, and its [x] token is then
                // replaced by the '+N' text.
                stringBuilder.Add(GetString("Modifier_XBoomerangDamage")).Replace("[x]", damageSB);
                return stringBuilder.ToString();
            }
        }



        /// <summary>
        /// Shares ExtraWeaponDamage with the other weapon rewards, so tier and amount rules live in
        /// the base class.
        /// </summary>
        public override uint ExtraBoomerangDamage => ExtraWeaponDamage;

    }

}
