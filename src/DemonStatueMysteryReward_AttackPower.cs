/*
 * Demon statue reward granting base damage of 1, 2 or 3 as a bonus reward and 5, 6 or 7 otherwise,
 * chosen by tier.
 */
namespace Tallowmere2
{
    public class DemonStatueMysteryReward_AttackPower : DemonStatueMysteryReward
    {
        public override RewardID RewardID => RewardID.DemonStatueMystery_AttackPower;
        public override bool CanBeDemonStatueBonusReward => true;
        /// <summary>
        /// Returns a fresh instance; the tier and flag are set later by Roll or the reader.
        /// </summary>
        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_AttackPower();
        }

        /// <summary>
        /// The "[amount]" token is replaced by "+" and the value, e.g. "+6" for a normal Average
        /// reward; unlike the resist rewards, the plus sits inside the token.
        /// </summary>
        public override string RewardString => New.StringBuilder(GetString("Modifier_XAttackPower")).Replace("[amount]", New.StringBuilder("+").Add(BaseDamage)).ToString();
        public override uint BaseDamage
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
