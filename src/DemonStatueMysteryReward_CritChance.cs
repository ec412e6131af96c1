/*
 * Demon statue reward granting crit chance of 1, 2 or 3 as a bonus reward and 5, 6 or 7 otherwise,
 * chosen by tier and shown as a percentage.
 */
namespace Tallowmere2
{
    public class DemonStatueMysteryReward_CritChance : DemonStatueMysteryReward
    {
        public override RewardID RewardID => RewardID.DemonStatueMystery_CritChance;
        public override bool CanBeDemonStatueBonusReward => true;
        /// <summary>
        /// Returns a fresh instance; the tier and flag are set later by Roll or the reader.
        /// </summary>
        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_CritChance();
        }

        public override string RewardString
        {
            get
            {
                // The value is wrapped as "+N%" before going into "[amount]", e.g. "+6%" for a
                // normal Average reward.
                System.Text.StringBuilder amountSb = New.StringBuilder("+").Add(CritChance).Add("%");
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Add(GetString("Modifier_CritChance")).Replace("[amount]", amountSb);
                return sb.ToString();
            }
        }
        public override byte CritChance
        {
            get
            {
                if (isBonusReward)
                {
                    switch (amount)
                    {
                        case StatIncreaseAmount.ALittle:
                            return 1;
                        case StatIncreaseAmount.Average:
                            return 2;
                        case StatIncreaseAmount.ALot:
                            return 3;
                    }
                }
                else
                {
                    switch (amount)
                    {
                        case StatIncreaseAmount.ALittle:
                            return 5;
                        case StatIncreaseAmount.Average:
                            return 6;
                        case StatIncreaseAmount.ALot:
                            return 7;
                    }
                }
                // Reached only for a tier outside the three listed cases.
                return 0;
            }
        }
    }
}
