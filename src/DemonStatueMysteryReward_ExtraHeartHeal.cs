/*
 * A demon statue mystery reward that raises heart healing by a percentage. The inherited
 * isBonusReward flag picks the bonus tier (2–4) or the main tier (5–7), and the inherited amount
 * picks the value within it. RewardString reads HeartHealPercentage to build its text.
 */
using System.Text;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{


    public class DemonStatueMysteryReward_ExtraHeartHeal : DemonStatueMysteryReward
    {


        public override RewardID RewardID => RewardID.DemonStatueMystery_ExtraHeartHeal;



        public override bool CanBeDemonStatueBonusReward => true;



        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_ExtraHeartHeal();
        }


        public override string RewardString
        {
            get
            {
                // Builds '+N%'. A bonus reward of ALot amount gives '+4%', which replaces [x] in
                // the localized heart-healing string.
                var amtSB = New.StringBuilder("+").Add(HeartHealPercentage).Add("%");
                return New.StringBuilder(GetString("Modifier_XHeartHealing")).Replace("[x]", amtSB).ToString();
            }
        }



        public override byte HeartHealPercentage
        {
            get
            {
                if (isBonusReward)
                {
                    switch (amount)
                    {
                        case StatIncreaseAmount.ALittle: return 2;
                        case StatIncreaseAmount.Average: return 3;
                        case StatIncreaseAmount.ALot: return 4;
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
                // Reached only for an amount outside the three listed values, so such a reward
                // adds 0%.
                return 0;
            }
        }

    }

}
