/*
 * Sets MobsSpawnInPairs; when it is chosen, the pairs rule removes other pair-spawning modifiers
 * and any modifier forcing a monster density above 30.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class RoomModifier_DoubleTrouble : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.DoubleTrouble; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_DoubleTrouble");
			}
		}
		public override bool MobsSpawnInPairs
		{
			get
			{
				return true;
			}
		}
		public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
		{
			PopulateIncompatibleModifiers_MobsSpawnInPairs(otherMods);
		}
	}
}
