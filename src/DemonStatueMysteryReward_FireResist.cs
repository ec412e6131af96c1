/*
 * A demon statue mystery reward that adds fire resistance: 1, 2 or 3 in the bonus tier, or 5, 10
 * or 15 in the main tier, chosen by the inherited amount. RewardString formats whatever FireResist
 * returns.
 */
using System.Text;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{


    public class DemonStatueMysteryReward_FireResist : DemonStatueMysteryReward
    {


        public override RewardID RewardID => RewardID.DemonStatueMystery_FireResist;



        public override bool CanBeDemonStatueBonusReward => true;



        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_FireResist();
        }


        public override string RewardString
        {
            get
            {
                // The '+' goes in front of the whole localized string rather than the number, so
                // [x] later receives the bare value.
                var str = New.StringBuilder("+").Add(GetString("Modifier_XFireResist"));
                // For a main reward of Average amount, [x] becomes 10. The ushort is widened to
                // int for the replacement.
                return str.Replace("[x]", (int)FireResist).ToString();
            }
        }



        public override ushort FireResist
        {
            get
            {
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
                        case StatIncreaseAmount.Average: return 10;
                        case StatIncreaseAmount.ALot: return 15;
                    }
                }
                // Fallback for an amount outside the three listed values: 0 resistance in both
                // tiers.
                return 0;
            }
        }

    }

}
