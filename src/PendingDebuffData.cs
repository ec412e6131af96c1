/*
 * Network-serialisable record of a debuff waiting to be applied. It holds the damage profile,
 * whether this is the first application, and the weapon item it came from. The reader constructor
 * must read in the same order AddBytesToWriter writes: the profile's bytes, a bool, then the item
 * ID as a ushort.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public struct PendingDebuffData
	{
		public DamageProfile_Debuff damageProfile_debuff;
		public bool beingAppliedForFirstTime;
		public InventoryItemID parentWeaponItemID;

		public PendingDebuffData( DamageProfile_Debuff newDamageProfile_debuff, bool newBeingAppliedForFirstTime, InventoryItemID newParentWeaponItemID )
		{
			damageProfile_debuff = newDamageProfile_debuff;
			beingAppliedForFirstTime = newBeingAppliedForFirstTime;
			parentWeaponItemID = newParentWeaponItemID;
		}

		public PendingDebuffData( NetDataReader reader )
		{
			damageProfile_debuff = new DamageProfile_Debuff( reader );
			beingAppliedForFirstTime = reader.GetBool();
			parentWeaponItemID = (InventoryItemID)reader.GetUShort();
		}

		public void AddBytesToWriter( NetDataWriter writer )
		{
			damageProfile_debuff.AddBytesToWriter( writer );
			writer.Put( beingAppliedForFirstTime );
			writer.Put( (ushort)parentWeaponItemID );
		}
	}
}
