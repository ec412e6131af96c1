/*
 * The debuff template and factory for Berserk. It overrides only the ID, NewDebuff and the
 * localised name, and keeps the base behaviour for everything else.
 */
namespace Tallowmere2
{
	public class Debuff_Berserk : Debuff
	{
		public override DebuffID DebuffID
		{
			get { return DebuffID.Berserk; }
		}

		public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
		{
			return new Debuff_Berserk();
		}

		public override string Name
		{
			get { return GetString("Debuff_Berserk"); }
		}
	}
}
