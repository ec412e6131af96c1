/*
 * A demon statue mystery reward that raises deathstrike chance by a percentage from a two-tier
 * table. The inherited isBonusReward flag picks the small tier (1–3) or the main tier (5–7), and
 * the inherited amount picks the value within it. RewardString reads DeathstrikeChance to build
 * its text.
 */
using System.Text;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{


    public class DemonStatueMysteryReward_DeathstrikeChance : DemonStatueMysteryReward
    {


        public override RewardID RewardID => RewardID.DemonStatueMystery_DeathstrikeChance;



        public override bool CanBeDemonStatueBonusReward => true;



        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_DeathstrikeChance();
        }


        public override string RewardString
        {
            get
            {
                // Builds the '+N%' text. For a main reward of Average amount this is '+6%', which
                // then replaces the [amount] token in the localized modifier string.
                var damageSB = New.StringBuilder("+").Add(DeathstrikeChance).Add("%");
                return New.StringBuilder(GetString("Modifier_DeathstrikeChance")).Replace("[amount]", damageSB).ToString();
            }
        }



        public override byte DeathstrikeChance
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
                        case StatIncreaseAmount.Average: return 6;
                        case StatIncreaseAmount.ALot: return 7;
                    }
                }
                // Reached only when amount is none of the three listed values, in either tier, so
                // such a reward grants 0%.
                return 0;
            }
        }

    }

}
