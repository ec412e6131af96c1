/*
 * A demon statue mystery reward that restores health on each kill: 1–3 in the bonus tier or 5–7 in
 * the main tier, chosen by the inherited isBonusReward flag and amount. RewardString shows the
 * value as '+N' in place of [x].
 */
using System.Text;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{


    public class DemonStatueMysteryReward_HealthOnKill : DemonStatueMysteryReward
    {


        public override RewardID RewardID => RewardID.DemonStatueMystery_HealthOnKill;



        public override bool CanBeDemonStatueBonusReward => true;



        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_HealthOnKill();
        }

        public override string RewardString
        {
            get
            {
                var stringBuilder = new StringBuilder();
                // Despite its name, damageSB holds the health amount here. A main reward of
                // ALittle amount gives '+5'.
                var damageSB = New.StringBuilder("+").Add(HealthOnKill);
                stringBuilder.Add(GetString("Modifier_XHealthOnKill")).Replace("[x]", damageSB);
                return stringBuilder.ToString();
            }
        }



        public override uint HealthOnKill
        {
            get
            {
                // The bonus tier sits four below the main tier at every amount: 1 against 5, 2
                // against 6, and 3 against 7.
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
                // Any amount outside the three cases falls through both switches and grants 0
                // health per kill.
                return 0;
            }
        }

    }

}
