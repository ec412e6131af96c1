/*
 * Only sets ExtraChests; it has no PopulateIncompatibleModifiers override, so choosing it excludes
 * no candidate.
 */
namespace Tallowmere2
{
	public class RoomModifier_ExtraChests : RoomModifier
	{
		public override RoomModifierID ID { get { return RoomModifierID.ExtraChests; } }
		public override string Name
		{
			get
			{
				return GetString("RoomModifier_ExtraChests");
			}
		}
		public override bool ExtraChests
		{
			get
			{
				return true;
			}
		}
	}
}
