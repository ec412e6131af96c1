/*
 * A temporary debuff that sets DeathstrikeChance to 100 and requests an alterant rebuild on
 * removal, so the creature's alterants are recomputed without it.
 */
namespace Tallowmere2
{
	public class Debuff_DeathsBlend_TempDeathstrike : Debuff
	{
		public override DebuffID DebuffID
		{
			get { return DebuffID.DeathsBlend_TempDeathstrike; }
		}

		/// <summary>
		/// Returns a fresh instance each time; the weapon item ID is not used.
		/// </summary>
		public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
		{
			return new Debuff_DeathsBlend_TempDeathstrike();
		}

		public override string Name
		{
			get { return GetString("Vessel_DeathsBlend"); }
		}

		public override string Description
		{
			get { return GetString("Vessel_DeathsBlend_Description"); }
		}

		public override byte DeathstrikeChance
		{
			get { return 100; }
		}

		public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval
		{
			get { return true; }
		}
	}
}
