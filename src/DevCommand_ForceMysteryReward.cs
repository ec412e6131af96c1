/*
 * Sets the mystery reward cheat to the chosen reward ID, enables it and always returns true.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ForceMysteryReward : DevCommand
	{
		[Header("Force Mystery Reward")]
		public RewardID rewardID;

		/// <summary>
		/// Like the bonus reward command, it labels the reward by its enum name.
		/// </summary>
		public override string Name => New.StringBuilder(GetString("DevCommand_ForceMysteryReward"))
			.AddColonAndSpace()
			.Add(rewardID.ToString())
			.ToString();

		public override bool _ExecuteCommand()
		{
			Cheat_ForceMysteryReward cheat = game.cheat_forceMysteryReward;
			cheat.rewardID = rewardID;
			cheat.isEnabled = true;
			return true;
		}
	}
}
