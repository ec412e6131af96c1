/*
 * A temporary debuff that sets StunOnHitChance to 100. It requests an alterant rebuild on removal
 * because it changes a stat that the alterants carry.
 */
namespace Tallowmere2
{
	public class Debuff_ArcaneJuice_TempStunOnHit : Debuff
	{
		public override DebuffID DebuffID
		{
			get { return DebuffID.ArcaneJuice_TempStunOnHit; }
		}

		/// <summary>
		/// The weapon item ID is ignored, and each call returns a fresh instance.
		/// </summary>
		public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
		{
			return new Debuff_ArcaneJuice_TempStunOnHit();
		}

		public override string Name
		{
			get { return GetString("Vessel_ArcaneJuice"); }
		}

		public override string Description
		{
			get { return GetString("Vessel_ArcaneJuice_Description"); }
		}

		public override byte StunOnHitChance
		{
			get { return 100; }
		}

		public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval
		{
			get { return true; }
		}
	}
}
