/*
 * A healing debuff whose duration can never be extended, overriding the base rule that lets good
 * debuffs be lengthened.
 */
namespace Tallowmere2
{
	public class Debuff_Healing : Debuff
	{
		public override DebuffID DebuffID
		{
			get { return DebuffID.Healing; }
		}

		public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
		{
			return new Debuff_Healing();
		}

		public override string Name
		{
			get { return GetString("Debuff_Healing"); }
		}

		public override bool CanHaveDurationExtended
		{
			get { return false; }
		}
	}
}
