/*
 * A temporary debuff that forces maximum movement speed. It uses the same effect override as Haste
 * but has its own ID and vessel texts, and it requests an alterant rebuild on removal, like the
 * other vessel debuffs.
 */
namespace Tallowmere2
{
	public class Debuff_DistilledSparrow_TempMovementSpeed : Debuff
	{
		public override DebuffID DebuffID
		{
			get { return DebuffID.DistilledSparrow_TempMovementSpeed; }
		}

		public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
		{
			return new Debuff_DistilledSparrow_TempMovementSpeed();
		}

		public override string Name
		{
			get { return GetString("Vessel_DistilledSparrow"); }
		}

		public override string Description
		{
			get { return GetString("Vessel_DistilledSparrow_Description"); }
		}

		public override bool ForceMaximumMovementSpeed
		{
			get { return true; }
		}

		public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval
		{
			get { return true; }
		}
	}
}
