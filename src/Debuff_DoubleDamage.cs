/*
 * A debuff that sets BaseDamageMultiplier to 2, with localised double-damage texts. It requests an
 * alterant rebuild on removal so the multiplier is recomputed without it.
 */
namespace Tallowmere2
{
	public class Debuff_DoubleDamage : Debuff
	{
		public override DebuffID DebuffID
		{
			get { return DebuffID.DoubleDamage; }
		}

		public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
		{
			return new Debuff_DoubleDamage();
		}

		public override string Name
		{
			get { return GetString("Debuff_DoubleDamage"); }
		}

		public override string Description
		{
			get { return GetString("Debuff_DoubleDamage_Description"); }
		}

		public override float BaseDamageMultiplier
		{
			get { return 2f; }
		}

		public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval
		{
			get { return true; }
		}
	}
}
