/*
 * A temporary debuff that sets Luck to 10, writes that number into the "[x]" of its description
 * and requests an alterant rebuild when it is removed.
 */
using System.Text;

namespace Tallowmere2
{
	public class Debuff_ConcentratedClover_TempLuck : Debuff
	{
		public override DebuffID DebuffID
		{
			get { return DebuffID.ConcentratedClover_TempLuck; }
		}

		public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
		{
			return new Debuff_ConcentratedClover_TempLuck();
		}

		public override string Name
		{
			get { return GetString("Vessel_ConcentratedClover"); }
		}

		public override string Description
		{
			get { return New.StringBuilder(GetString("Vessel_ConcentratedClover_Description")).Replace("[x]", Luck.ToString()).ToString(); }
		}

		/// <summary>
		/// Changing this value also changes the description, since the text is filled from it.
		/// </summary>
		public override byte Luck
		{
			get { return 10; }
		}

		public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval
		{
			get { return true; }
		}
	}
}
