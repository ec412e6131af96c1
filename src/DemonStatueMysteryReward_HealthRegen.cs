/*
 * A demon statue mystery reward that adds health regeneration per tick: 1–3 in the bonus tier or
 * 5–7 in the main tier, by the inherited amount. RewardString fills the [amount] token rather than
 * [x].
 */
using System.Text;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{


    public class DemonStatueMysteryReward_HealthRegen : DemonStatueMysteryReward
    {


        public override RewardID RewardID => RewardID.DemonStatueMystery_HealthRegen;



        public override bool CanBeDemonStatueBonusReward => true;



        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_HealthRegen();
        }


        public override string RewardString
        {
            get
            {
                var amt = New.StringBuilder("+").Add(HealthRegenPerTick);
                // A main reward of ALot amount gives '+7' in place of [amount]. The key uses
                // [amount], so a [x] token in the string would stay unreplaced.
                return New.StringBuilder(GetString("Modifier_HealthRegen")).Replace("[amount]", amt).ToString();
            }
        }



        public override uint HealthRegenPerTick
        {
            get
            {
                // The inherited isBonusReward flag selects the smaller table. Both tables step by
                // 1 per amount.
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
                // Reached only when amount matches none of the three cases, so such a reward
                // regenerates 0 per tick.
                return 0;
            }
        }

    }
}
