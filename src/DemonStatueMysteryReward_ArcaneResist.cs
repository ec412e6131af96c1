/*
 * Demon statue reward granting arcane resist of 1, 2 or 3 as a bonus reward and 5, 10 or 15
 * otherwise, chosen by tier.
 */
namespace Tallowmere2
{
    public class DemonStatueMysteryReward_ArcaneResist : DemonStatueMysteryReward
    {
        public override RewardID RewardID => RewardID.DemonStatueMystery_ArcaneResist;
        public override bool CanBeDemonStatueBonusReward => true;
        /// <summary>
        /// Returns a fresh instance; the tier and flag are set later by Roll or the reader.
        /// </summary>
        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_ArcaneResist();
        }

        /// <summary>
        /// Builds "+" followed by the localized text, then puts the value into "[x]"; e.g. a bonus
        /// Average reward fills in 2.
        /// </summary>
        public override string RewardString => New.StringBuilder("+").Add(GetString("Modifier_XArcaneResist")).Replace("[x]", (int)ArcaneResist).ToString();
        public override ushort ArcaneResist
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
