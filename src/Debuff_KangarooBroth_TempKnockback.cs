/*
 * A temporary debuff that supplies the Super knockback profile and requests an alterant rebuild on
 * removal. The profile is looked up from db the first time it is read and then cached in an
 * instance field.
 */
namespace Tallowmere2
{
	public class Debuff_KangarooBroth_TempKnockback : Debuff
	{
		/// <summary>
		/// Null until KnockbackProfile is first read; each instance caches its own reference.
		/// </summary>
		KnockbackProfile profile;

		public override DebuffID DebuffID
		{
			get { return DebuffID.KangarooBroth_TempKnockback; }
		}

		public override Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
		{
			return new Debuff_KangarooBroth_TempKnockback();
		}

		public override string Name
		{
			get { return GetString("Vessel_KangarooBroth"); }
		}

		public override string Description
		{
			get { return GetString("Vessel_KangarooBroth_Description"); }
		}

		public override KnockbackProfile KnockbackProfile
		{
			get
			{
				if (profile == null)
				{
					profile = db.GetKnockbackProfile(KnockbackProfileID.Super);
				}
				return profile;
			}
		}

		public override bool AlterantsShouldBeRebuiltUponApplicationOrRemoval
		{
			get { return true; }
		}
	}
}
