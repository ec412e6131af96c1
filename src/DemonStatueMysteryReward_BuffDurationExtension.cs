/*
 * Demon statue reward extending buff duration by 10, 15 or 20 as a bonus reward and by 30, 45 or
 * 60 otherwise, chosen by tier.
 */
namespace Tallowmere2
{
    public class DemonStatueMysteryReward_BuffDurationExtension : DemonStatueMysteryReward
    {
        public override RewardID RewardID => RewardID.DemonStatueMystery_BuffDurationExtension;
        public override bool CanBeDemonStatueBonusReward => true;
        /// <summary>
        /// Returns a fresh instance; the tier and flag are set later by Roll or the reader.
        /// </summary>
        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_BuffDurationExtension();
        }

        /// <summary>
        /// "[x]" is replaced with the raw number and no "+" is added, e.g. 45 for a normal Average
        /// reward.
        /// </summary>
        public override string RewardString => New.StringBuilder(GetString("Modifier_XBuffDuration")).Replace("[x]", BuffDurationExtension).ToString();
        public override float BuffDurationExtension
        {
            get
            {
                if (isBonusReward)
                {
                    switch (amount)
                    {
                        case StatIncreaseAmount.ALittle:
                            return 10;
                        case StatIncreaseAmount.Average:
                            return 15;
                        case StatIncreaseAmount.ALot:
                            return 20;
                    }
                }
                else
                {
                    switch (amount)
                    {
                        case StatIncreaseAmount.ALittle:
                            return 30;
                        case StatIncreaseAmount.Average:
                            return 45;
                        case StatIncreaseAmount.ALot:
                            return 60;
                    }
                }
                // Reached only for a tier outside the three listed cases.
                return 0;
            }
        }
    }
}
