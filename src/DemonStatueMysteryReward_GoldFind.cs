/*
 * A demon statue mystery reward that adds gold find: 1–3 in the bonus tier or 5–7 in the main
 * tier, indexed by the inherited amount. RewardString shows the value as '+N' with no percent
 * sign, in place of [x].
 */
using System.Text;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{


    public class DemonStatueMysteryReward_GoldFind : DemonStatueMysteryReward
    {


        public override RewardID RewardID => RewardID.DemonStatueMystery_GoldFind;



        public override bool CanBeDemonStatueBonusReward => true;



        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_GoldFind();
        }


        public override string RewardString
        {
            get
            {
                // For a bonus reward of Average amount this builds '+2'.
                var amt = New.StringBuilder("+").Add(ExtraGoldFind);
                return New.StringBuilder(GetString("Modifier_XGoldFind")).Replace("[x]", amt).ToString();
            }
        }



        public override byte ExtraGoldFind
        {
            get
            {
                // The inherited isBonusReward flag selects the smaller table. In both tables each
                // step of amount adds exactly 1.
                if (isBonusReward)
                {
                    switch (amount)
                    {
                        case StatIncreaseAmount.ALittle: return 1;
                        case StatIncreaseAmount.Average: return 2;
                        case StatIncreaseAmount.ALot: return 3;
                    }
                }
                else
                {
                    switch (amount)
                    {
                        case StatIncreaseAmount.ALittle: return 5;
                        case StatIncreaseAmount.Average: return 6;
                        case StatIncreaseAmount.ALot: return 7;
                    }
                }
                // Reached only when amount matches none of the three cases, so such a reward adds
                // 0.
                return 0;
            }
        }

    }

}
