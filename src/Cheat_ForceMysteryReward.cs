/*
 * Cheat storing a RewardID alongside the inherited on/off flag.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Cheat_ForceMysteryReward : Cheat
    {
        #region Fields

        public RewardID rewardID;

        #endregion
    }
}
