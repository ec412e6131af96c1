/*
 * A player blessing that grants wisp healing tied to nearby elites. When the blessing is added and
 * on every room reveal, Init creates the wisp and asks the creature's body to check for nearby
 * elites. When an elite comes near, the wisp is created again and a WispHealing debuff is applied.
 * When no elite is near any more, that debuff is queued for removal.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
	public class Blessing_WispHealing : Blessing
	{
		public override BlessingID ID
		{
			get { return BlessingID.WispHealing; }
		}

		public override bool ShouldBeAddedToPlayerCreatures
		{
			get { return true; }
		}

		public override string Name
		{
			get { return GetString("Blessing_WispHealing_Name"); }
		}

		public override string Description
		{
			get { return GetString("Blessing_WispHealing_Description"); }
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PreReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_WispHealing_PreReceive1"));
				return _strings;
			}
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PostReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_WispHealing_PostReceive1"));
				return _strings;
			}
		}

		protected override void _OnAddedToAlterantTracker(Creature blessedPlayerCreature)
		{
			Init(blessedPlayerCreature);
		}

		public override void OnRoomIsBeingRevealed(Creature blessedPlayerCreature)
		{
			Init(blessedPlayerCreature);
		}

		void Init(Creature blessedPlayerCreature)
		{
			WispBehaviour.InstantiateWispBehaviour(blessedPlayerCreature);
			blessedPlayerCreature.body.CheckForNearbyElites();
		}

		public override void OnEliteBecameNear(Creature blessedPlayerCreature)
		{
			WispBehaviour.InstantiateWispBehaviour(blessedPlayerCreature);
			// Passing false leaves the timer of an existing WispHealing debuff untouched if the
			// effect is already active.
			bool _refreshTimerIfExisting = false;
			// The debuff does not end on a timer here; it ends when OnEliteIsNoLongerNear queues
			// it for removal.
			blessedPlayerCreature.creatureStruct.ApplyDebuff(new DamageProfile_Debuff(DebuffID.WispHealing, -1f), true, InventoryItemID.Null, _refreshTimerIfExisting);
		}

		public override void OnEliteIsNoLongerNear(Creature blessedPlayerCreature)
		{
			blessedPlayerCreature.creatureStruct.QueueDebuffForRemoval(DebuffID.WispHealing);
		}
	}
}
