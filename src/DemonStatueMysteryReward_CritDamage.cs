/*
 * Demon statue reward granting extra crit damage of 1, 2 or 3 as a bonus reward and 5, 10 or 15
 * otherwise, chosen by tier.
 */
namespace Tallowmere2
{
    public class DemonStatueMysteryReward_CritDamage : DemonStatueMysteryReward
    {
        public override RewardID RewardID => RewardID.DemonStatueMystery_CritDamage;
        public override bool CanBeDemonStatueBonusReward => true;
        /// <summary>
        /// Returns a fresh instance; the tier and flag are set later by Roll or the reader.
        /// </summary>
        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_CritDamage();
        }

        public override string RewardString
        {
            get
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // The value is wrapped as "+N" with no percent sign before going into "[amount]",
                // e.g. "+10" for a normal Average reward.
                System.Text.StringBuilder amountSb = New.StringBuilder("+").Add(ExtraCritDamage);
                sb.Add(GetString("Modifier_ExtraCritDamage")).Replace("[amount]", amountSb);
                return sb.ToString();
            }
        }
        public override uint ExtraCritDamage
        {
            get
            {
                if(isBonusReward)
                {
                    switch(amount)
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
                    switch(amount)
                    {
                        case StatIncreaseAmount.ALittle:
                            return 5;
                        case StatIncreaseAmount.Average:
                            return 10;
                        case StatIncreaseAmount.ALot:
                            return 15;
                    }
                }
                // Reached only for a tier outside the three listed cases.
                return 0;
            }
        }
    }
}
