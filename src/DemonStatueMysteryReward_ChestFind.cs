/*
 * Demon statue reward granting chest find, where ALittle and Average give the same value and only
 * ALot is higher: 1, 1, 2 as a bonus reward and 2, 2, 3 otherwise.
 */
namespace Tallowmere2
{
    public class DemonStatueMysteryReward_ChestFind : DemonStatueMysteryReward
    {
        public override RewardID RewardID => RewardID.DemonStatueMystery_ChestFind;
        public override bool CanBeDemonStatueBonusReward => true;
        /// <summary>
        /// Returns a fresh instance; the tier and flag are set later by Roll or the reader.
        /// </summary>
        public override Reward NewRewardFromPrefab()
        {
            return new DemonStatueMysteryReward_ChestFind();
        }

        public override string RewardString
        {
            get
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // The "+N" text is built separately and then substituted for "[x]", e.g. "+3" for
                // a normal ALot reward.
                System.Text.StringBuilder amountSb = New.StringBuilder("+").Add(ChestFind);
                sb.Add(GetString("Modifier_XChestFind")).Replace("[x]", amountSb);
                return sb.ToString();
            }
        }
        public override byte ChestFind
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
                            return 1;
                        case StatIncreaseAmount.ALot:
                            return 2;
                    }    
                }
                else
                {
                    switch(amount)
                    {
                        case StatIncreaseAmount.ALittle:
                            return 2;
                        case StatIncreaseAmount.Average:
                            return 2;
                        case StatIncreaseAmount.ALot:
                            return 3;
                    }
                }
                // Reached only for a tier outside the three listed cases.
                return 0;
            }
        }
    }
}
