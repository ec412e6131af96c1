/*
 * A temporary debuff that sets PainLimitOverride to 0.1 and shows the matching percentage in its
 * description. It also requests an alterant rebuild on removal.
 */
using System.Text;

namespace Tallowmere2
{
	public class Debuff_ArmadilloSweat_TempDamageReduction : Debuff
	{
		public override DebuffID DebuffID
		{
			get { return DebuffID.ArmadilloSweat_TempDamageReduction; }
		}

		public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
		{
			return new Debuff_ArmadilloSweat_TempDamageReduction();
		}

		public override string Name
		{
			get { return GetString("Vessel_ArmadilloSweat"); }
		}

		public override string Description
		{
			get
			{
				// The shown figure is (1 - override) * 100, rounded, so an override of 0.1 gives
				// (1 - 0.1) * 100 = 90.
				int _percentage = (int)UnityEngine.Mathf.RoundToInt((1f - PainLimitOverride) * 100f);
				return New.StringBuilder(GetString("Vessel_ArmadilloSweat_Description")).Replace("[x]", _percentage.ToString()).ToString();
			}
		}

		public override float PainLimitOverride
		{
			get { return 0.1f; }
		}

		public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval
		{
			get { return true; }
		}
	}
}
