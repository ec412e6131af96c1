/*
 * Cheat whose only setting is a RewardID, beside the base flag.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Cheat_ForceBonusReward : Cheat
    {
        #region Fields

        public RewardID rewardID;

        #endregion
    }
}
