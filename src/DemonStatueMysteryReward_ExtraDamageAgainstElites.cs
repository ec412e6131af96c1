/*
 * A demon statue mystery reward that adds flat damage against elites. Unlike the weapon and
 * element rewards, it computes its own value. The inherited isBonusReward flag selects the tier,
 * the inherited amount selects the value, and RewardString shows the result as '+N' in place of
 * [x].
 */
using System.Text;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{


    public class DemonStatueMysteryReward_ExtraDamageAgainstElites : DemonStatueMysteryReward
    {


        public override RewardID RewardID => RewardID.DemonStatueMystery_ExtraDamageAgainstElites;



        public override bool CanBeDemonStatueBonusReward => true;



        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_ExtraDamageAgainstElites();
        }


        public override string RewardString
        {
            get
            {
                var stringBuilder = new StringBuilder();
                // For a main reward of Average amount this builds '+8'.
                var damageSB = New.StringBuilder("+").Add(ExtraDamageAgainstElites);
                stringBuilder.Add(GetString("Modifier_XDamageAgainstElites")).Replace("[x]", damageSB);
                return stringBuilder.ToString();
            }
        }



        public override uint ExtraDamageAgainstElites
        {
            get
            {
                // Starting at 0 makes any amount outside the three cases yield 0 in either tier,
                // since neither switch has a default.
                int amt = 0;
                // The bonus tier gives 2, 3 or 4 for ALittle, Average or ALot.
                if (isBonusReward)
                {
                    switch (amount)
                    {
                        case StatIncreaseAmount.ALittle: amt = 2;
                            break;
                        case StatIncreaseAmount.Average: amt = 3;
                            break;
                        case StatIncreaseAmount.ALot: amt = 4;
                            break;
                    }
                }
                else
                {
                    // The main tier gives 7, 8 or 9 for the same three amounts, five more than the
                    // bonus tier at each step.
                    switch (amount)
                    {
                        case StatIncreaseAmount.ALittle: amt = 7;
                            break;
                        case StatIncreaseAmount.Average: amt = 8;
                            break;
                        case StatIncreaseAmount.ALot: amt = 9;
                            break;
                    }
                }
                // amt is never negative here, so the cast to uint keeps the value unchanged.
                return (uint)amt;
            }
        }

    }

}
