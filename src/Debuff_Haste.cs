/*
 * A debuff that forces maximum movement speed and requests an alterant rebuild on removal. Unlike
 * DistilledSparrow, it keeps the base placeholder description.
 */
namespace Tallowmere2
{
	public class Debuff_Haste : Debuff
	{
		public override DebuffID DebuffID
		{
			get { return DebuffID.Haste; }
		}

		public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
		{
			return new Debuff_Haste();
		}

		public override string Name
		{
			get { return GetString("Debuff_Haste"); }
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
