/*
 * Requires the database's arcane element; the element rule removes other element, forced-weapon
 * and whole-room fill modifiers, and half-room fills without arcane, bloats excepted.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class RoomModifier_ArcaneNightmare : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.ArcaneNightmare; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_ArcaneNightmare");
			}
		}
		public override Element RequireElement { get { return db.element_arcane; } }
		public override void PopulateIncompatibleModifiers(List<RoomModifier> otherMods)
		{
			PopulateIncompatibleModifiers_RequireElement(otherMods);
		}
	}
}
