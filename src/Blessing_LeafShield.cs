/*
 * A player blessing that gives the blessed creature a leaf shield and lets that shield react to
 * the creature's projectiles. The shared Init helper creates the shield when the blessing is first
 * tracked and again whenever a room is revealed. OnProjectileSpawned reads the creature's current
 * shield and hands it each new projectile.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
	public class Blessing_LeafShield : Blessing
	{
		public override BlessingID ID
		{
			get { return BlessingID.LeafShield; }
		}

		public override bool ShouldBeAddedToPlayerCreatures
		{
			get { return true; }
		}

		public override string Name
		{
			get { return GetString("Blessing_LeafShield_Name"); }
		}

		public override string Description
		{
			get { return GetString("Blessing_LeafShield_Description"); }
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PreReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_LeafShield_PreReceive1"));
				return _strings;
			}
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PostReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_LeafShield_PostReceive1"));
				return _strings;
			}
		}

		protected override void _OnAddedToAlterantTracker(Creature blessedPlayerCreature)
		{
			Init(blessedPlayerCreature);
		}

		/// <summary>
		/// Runs the same setup again on every room reveal, not only when the blessing is first
		/// gained.
		/// </summary>
		public override void OnRoomIsBeingRevealed(Creature blessedPlayerCreature)
		{
			Init(blessedPlayerCreature);
		}

		void Init(Creature blessedPlayerCreature)
		{
			LeafShieldBehaviour.InstantiateLeafShieldBehaviour(blessedPlayerCreature);
		}

		public override void OnProjectileSpawned(Creature _parentCreature, Projectile projectile)
		{
			LeafShieldBehaviour _lsb = _parentCreature.currentLeafShieldBehaviour;
			// The implicit bool check skips the hand-off when the creature has no live shield, so
			// the projectile fires as usual.
			if (_lsb)
			{
				_lsb.MakeLeavesFollowProjectile(projectile);
			}
		}
	}
}
