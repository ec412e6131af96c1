using System.Text;

namespace Tallowmere2
{
	/// <summary>
	/// The lasting bonus an accepted offering gives every player creature. One shared instance per
	/// OfferingID lives in the database; offerings without an entry (placeholders, one-off
	/// effects handled by their Offering) give no alterant.
	/// </summary>
	public class OfferingEffect : Alterant
	{
		private const string AmountPlaceholder = "[x]";

		private readonly OfferingID offeringID;
		private readonly uint baseDamage;
		private readonly uint maxHealthIncrease;

		public OfferingEffect(OfferingID newOfferingID, uint newBaseDamage, uint newMaxHealthIncrease)
		{
			offeringID = newOfferingID;
			baseDamage = newBaseDamage;
			maxHealthIncrease = newMaxHealthIncrease;
		}

		/// <summary>
		/// Attack power swords raise attack power per rank; heart pieces raise max health. No other
		/// file gives the amounts: these are stand-in values on the scale of the weapon +5 attack
		/// power and shield +10 max health upgrades (OfferingID 212, 213).
		/// </summary>
		public static void RebuildForDatabase(Database db)
		{
			db.dict_offeringEffects.Clear();

			AddOfferingEffect(db, new OfferingEffect(OfferingID.AttackPowerSword_Rank1, 5, 0));
			AddOfferingEffect(db, new OfferingEffect(OfferingID.AttackPowerSword_Rank2, 10, 0));
			AddOfferingEffect(db, new OfferingEffect(OfferingID.AttackPowerSword_Rank3, 15, 0));
			AddOfferingEffect(db, new OfferingEffect(OfferingID.AttackPowerSword_Rank4, 20, 0));

			AddOfferingEffect(db, new OfferingEffect(OfferingID.HeartPiece_Small, 0, 10));
			AddOfferingEffect(db, new OfferingEffect(OfferingID.HeartPiece_Large, 0, 25));
		}

		/// <summary>
		/// Dictionary Add throws on a duplicate ID.
		/// </summary>
		private static void AddOfferingEffect(Database db, OfferingEffect offeringEffect)
		{
			db.dict_offeringEffects.Add(offeringEffect.ID, offeringEffect);
		}

		public OfferingID ID { get { return offeringID; } }
		public override uint BaseDamage { get { return baseDamage; } }
		public override uint MaxHealthIncrease { get { return maxHealthIncrease; } }

		/// <summary>
		/// The single number the offering's texts show in place of "[x]".
		/// </summary>
		private uint Amount { get { return baseDamage > 0 ? baseDamage : maxHealthIncrease; } }

		/// <summary>
		/// Fills the "[x]" placeholder of the offering's localised description with the amount.
		/// </summary>
		public string ParseDescription(string localisedDescription)
		{
			return localisedDescription.Replace(AmountPlaceholder, Amount.ToString());
		}

		/// <summary>
		/// The gain as one line for the "you have gained" notification, for example "+10 Attack
		/// Power".
		/// </summary>
		public string DescriptionForNotification
		{
			get
			{
				StringBuilder sb = new StringBuilder("+");
				if(baseDamage > 0)
					sb.Append(GetString("Modifier_XAttackPower")).Replace("[amount]", baseDamage.ToString());
				else
					sb.Append(GetString("Modifier_XMaxHealth")).Replace("[amount]", maxHealthIncrease.ToString());
				return sb.ToString();
			}
		}
	}
}
