/*
 * Sets the bonus reward cheat to the chosen reward ID, enables it and always returns true.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ForceBonusReward : DevCommand
	{
		[Header("Force Bonus Reward")]
		public RewardID rewardID;

		/// <summary>
		/// The reward is shown by its enum name rather than a localised string.
		/// </summary>
		public override string Name => New.StringBuilder(GetString("DevCommand_ForceBonusReward"))
			.AddColonAndSpace()
			.Add(rewardID.ToString())
			.ToString();

		public override bool _ExecuteCommand()
		{
			Cheat_ForceBonusReward cheat = game.cheat_forceBonusReward;
			cheat.rewardID = rewardID;
			cheat.isEnabled = true;
			return true;
		}
	}
}
