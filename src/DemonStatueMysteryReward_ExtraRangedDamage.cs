/*
 * A demon statue mystery reward that adds flat ranged damage and computes its own value. The bonus
 * tier is a lookup of 1 to 3, and the main tier adds 1 to 3 on top of a base of 3. RewardString
 * shows the result as '+N' in place of [x].
 */
using System.Text;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{


    public class DemonStatueMysteryReward_ExtraRangedDamage : DemonStatueMysteryReward
    {


        public override RewardID RewardID => RewardID.DemonStatueMystery_ExtraRangedDamage;



        public override bool CanBeDemonStatueBonusReward => true;



        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_ExtraRangedDamage();
        }


        public override string RewardString
        {
            get
            {
                var damageSB = New.StringBuilder("+").Add(ExtraRangedDamage);
                return New.StringBuilder(GetString("Modifier_XRangedDamage")).Replace("[x]", damageSB).ToString();
            }
        }



        public override uint ExtraRangedDamage
        {
            get
            {
                // Left unassigned. Definite assignment still holds because every bonus-tier path
                // either sets amt or returns, and the main tier sets it before its switch.
                int amt;
                if (isBonusReward)
                {
                    switch (amount)
                    {
                        case StatIncreaseAmount.ALittle: amt = 1; break;
                        case StatIncreaseAmount.Average: amt = 2; break;
                        case StatIncreaseAmount.ALot: amt = 3; break;
                        // An amount outside the three cases ends a bonus reward at 0 right away.
                        default: return 0;
                    }
                }
                else
                {
                    // Main tier: ALittle gives 4, Average 5 and ALot 6. With no default case, any
                    // other amount keeps the base 3, so the main tier never yields 0.
                    amt = 3;
                    switch (amount)
                    {
                        case StatIncreaseAmount.ALittle: amt += 1; break;
                        case StatIncreaseAmount.Average: amt += 2; break;
                        case StatIncreaseAmount.ALot: amt += 3; break;
                    }
                }
                return (uint)amt;
            }
        }

    }

}
