/*
 * Fully heals every player entry in the current game's net ID database, with heart particles and a
 * HUD overlay, then plays one glimmer sound after the loop. The instance action passes its flag
 * both as the debuff-removal switch and as the trigger for counting a heal from Tallowmere. The
 * static method can be called directly with its own flags.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class Action_HealAllPlayerCreatures : Action
	{
		[Header("Action_HealAllPlayerCreatures")]
		Creature creatureThatStartedInteraction;
		bool fromLadyTallowmere;

		public Action_HealAllPlayerCreatures(Creature newCreature, bool newFromLadyTallowmere)
		{
			creatureThatStartedInteraction = newCreature;
			fromLadyTallowmere = newFromLadyTallowmere;
		}

		public override void ExecuteAction()
		{
			ExecuteAction_Global(creatureThatStartedInteraction, removeBadDebuffs: fromLadyTallowmere, emitHearts: true);
			if (fromLadyTallowmere)
				game.currentGameStruct.healsFromTallowmere++;
		}

		public static void ExecuteAction_Global(Creature creatureThatStartedInteraction, bool removeBadDebuffs, bool emitHearts)
		{
			bool shouldReceiveOnlineTransaction = false;
			// Healing is sent as an online transaction only when the device is online and the
			// starting creature is device-controlled.
			if (Device.Global.IsOnline && creatureThatStartedInteraction.IsControlledByDevice)
				shouldReceiveOnlineTransaction = true;

			Game theGame = Game.Global;
			foreach (KeyValuePair<NetID, PlayerStruct> entry in theGame.currentGameStruct.netIDDatabase.playerStructs)
			{
				PlayerStruct playerStruct = entry.Value;
				CreatureStruct creatureStruct = playerStruct.CreatureStruct;
				Player player = playerStruct.player;
				// Checked before healing, so a creature at exactly 1 health records the task and
				// is then raised to its MaxHealth.
				if (player && creatureStruct.currentHealth == 1) theGame.account.OnPerformedOneOffTask(TaskID.OneOff_HealFromLadyT);
				creatureStruct.ReceiveHealing(creatureStruct.MaxHealth, false, shouldReceiveOnlineTransaction, HealingType.Default);
				if (emitHearts)
					theGame.heartHealParticles.EmitAtPosition(7, creatureStruct.creature.body.nameLabelPoint.position);
				if (player)
					player.hud.AnimateFullHealOverlay();
				if (removeBadDebuffs)
					creatureStruct.RemoveBadDebuffs();
			}
			Database.Global.database2.fullHealGlimmerSoundProfile.PlaySoundEffect();
		}
	}
}
