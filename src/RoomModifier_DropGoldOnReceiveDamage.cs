/*
 * Sometimes drops a random treasure at a damaged creature's body center and counts the drops on
 * its struct; it excludes modifiers that stop enemies giving gold.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class RoomModifier_DropGoldOnReceiveDamage : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.DropGoldOnReceiveDamage; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_FullPockets");
			}
		}

		public override bool DropGoldOnReceiveDamage
		{
			get
			{
				return true;
			}
		}
		public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
		{
			PopulateIncompatibleModifiers_GoldIsAllowed(otherMods);
		}
		public override void OnReceivedDamage(CreatureStruct creatureStructReceivingDamage)
		{
			// Drops stop once the counter passes 20. Otherwise a treasure falls only when the roll
			// returns 0, and the roll comes from the game's generic seed factory, not the room's.
			if (creatureStructReceivingDamage.treasuresDroppedFromFullPockets > 20)
				return;

			var ssf = game.seedFactory_generic;
			var rnd = ssf.GetRandomInt(0,2);
			if (rnd == 0) {
				var pos = creatureStructReceivingDamage.creature.body.centerPoint;
				var pos2D = (Vector2)pos.position;
				Gib_Treasure.CreateAndInstantiateRandomTreasure(pos2D, pos2D, null, pos);
				creatureStructReceivingDamage.treasuresDroppedFromFullPockets++;
			}
		}
	}
}
