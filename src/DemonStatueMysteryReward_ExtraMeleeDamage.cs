/*
 * A demon statue mystery reward that adds flat melee damage and computes its own value. The bonus
 * tier uses a plain lookup, while the main tier starts from a base and adds a step per amount.
 * RewardString shows the result as '+N' in place of [x].
 */
using System.Text;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{


    public class DemonStatueMysteryReward_ExtraMeleeDamage : DemonStatueMysteryReward
    {


        public override RewardID RewardID => RewardID.DemonStatueMystery_ExtraMeleeDamage;



        public override bool CanBeDemonStatueBonusReward => true;



        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_ExtraMeleeDamage();
        }


        public override string RewardString
        {
            get
            {
                var stringBuilder = new StringBuilder();
                var damageSB = New.StringBuilder("+").Add(ExtraMeleeDamage);
                stringBuilder.Add(GetString("Modifier_XMeleeDamage")).Replace("[x]", damageSB);
                return stringBuilder.ToString();
            }
        }



        public override uint ExtraMeleeDamage
        {
            get
            {
                // Starting at 0 means a bonus reward whose amount is outside the three cases
                // yields 0.
                int amt = 0;
                if (isBonusReward)
                {
                    switch (amount)
                    {
                        // The bonus tier gives 1, 2 or 3 for ALittle, Average or ALot.
                        case StatIncreaseAmount.ALittle: amt = 1;
                            break;
                        case StatIncreaseAmount.Average: amt = 2;
                            break;
                        case StatIncreaseAmount.ALot: amt = 3;
                            break;
                    }
                }
                else
                {
                    // The main tier starts at 6 and the switch only adds to it. ALittle has no
                    // case and keeps 6, Average gives 7, and ALot gives 8. Any other amount also
                    // stays at 6 rather than dropping to 0, unlike the bonus tier.
                    amt = 6;
                    switch (amount)
                    {
                        case StatIncreaseAmount.Average: amt += 1;
                            break;
                        case StatIncreaseAmount.ALot: amt += 2;
                            break;
                    }
                }
                return (uint)amt;
            }
        }

    }

}
