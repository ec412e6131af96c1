/*
 * Applies the configured debuff to the first active human player's creature. Unlike the modifier
 * commands, it does no game state check and always returns true.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ApplyDebuff : DevCommand
	{
		public DebuffID debuffID;
		public float duration;

		/// <summary>
		/// Only some debuffs read the two custom fields; per the tooltips, poison reads them as
		/// total ticks and damage per tick.
		/// </summary>
		[Tooltip("For Debuff_Poisoned: totalTicks")]
		public byte customByteA;

		[Tooltip("For Debuff_Poisoned: damagePerTick")]
		public uint customUIntA;

		public override string Name
		{
			get
			{
				Debuff debuff = db.GetDebuffByID(debuffID);
				return New.StringBuilder(GetString("DevCommand_ApplyDebuff"))
					.AddColonAndSpace()
					.Add(debuff.Name)
					.ToString();
			}
		}

		public override bool _ExecuteCommand()
		{
			// duration and both custom values go straight into the damage profile unchanged.
			DamageProfile_Debuff debuff = new DamageProfile_Debuff(debuffID, duration, customByteA, customUIntA);
			// Passed as false, so the debuff is not requested to apply immediately.
			bool applyImmediately = false;

			game.activeHumanPlayers[0].creature.creatureStruct.ApplyDebuff(debuff, true, InventoryItemID.Null, applyImmediately);
			return true;
		}
	}
}
