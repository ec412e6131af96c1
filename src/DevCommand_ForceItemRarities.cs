/*
 * Enables the item rarity cheat and stores this command on it, so the cheat can read the chosen
 * tier and rarity through RarityTierCombo.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ForceItemRarities : DevCommand
	{
		[Header("DevCommand: Force Item Rarities")]
		public ItemTier itemTier;
		public Rarity rarity;

		/// <summary>
		/// For example, tier 2 with rarity level 3 fills "[tier_number]" with 2 and
		/// "[rarity_number]" with 3.
		/// </summary>
		public override string Name => new StringBuilder(languageString_name.LocalisedString)
			.AddColonAndSpace()
			.Add(GetString("Rarity_TierXRarityX"))
			.Replace("[tier_number]", (int)itemTier.Number)
			.Replace("[rarity_number]", (int)rarity.level)
			.ToString();

		public override bool _ExecuteCommand()
		{
			game.cheat_forceItemRarity.isEnabled = true;
			game.cheat_forceItemRarity.devCommand = this;
			return true;
		}

		/// <summary>
		/// Resolved from the database on each read, not cached.
		/// </summary>
		public RarityTierCombo RarityTierCombo => db.GetRarityTierCombo(itemTier, rarity);
	}
}
