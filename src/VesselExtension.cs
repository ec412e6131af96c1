/*
 * Defines one potion extension: what happens when it is drunk, plus its localised name, flavour
 * and description text and its display colours. OnConsumedByCreatureStruct either applies the
 * configured debuff for buffDuration or, when debuffID is Null, runs an effect chosen by id,
 * mostly by rolling a Reward and granting it to the creature. GetDescription builds a tooltip tail
 * from a grey header plus either the debuff's name, description and duration or an id-specific
 * template filled by PrepDescription. The Liquid Gold amount shown in text and the amount granted
 * both come from GetLiquidGoldAmount.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class VesselExtension : TallowBehaviour
	{
		[Header("Vessel Extension")]
		public VesselExtensionID id;
		
		public DebuffID debuffID;
		
		public LanguageString languageString_potionName;
		public LanguageString languageString_flavour;
		
		public Color liquidColor;
		public Color nameColor;
		
		[Header("Durations")]
		public ushort buffDuration;
		
		[Header("Can be stocked by merchant?")]
		public bool canBeStockedByMerchant = true;
		
#region methods
		/// <summary>
		/// A non-Null debuffID takes precedence over id: such an extension only applies its debuff
		/// and skips the id switch. luck stays 0 for every reward rolled by this method.
		/// </summary>
		public void OnConsumedByCreatureStruct(CreatureStruct creatureStruct, VesselIntensity intensity, int mysteryMixtureSeed)
		{
			byte luck = 0;

			if (AppliesAdditionalBuff)
			{
				var debuff = new DamageProfile_Debuff(debuffID, buffDuration);
				bool chanceDebuff = false;
				creatureStruct.ApplyDebuff(debuff, true, InventoryItemID.Null, chanceDebuff);
			}
			else
				switch (id)
				{
					case VesselExtensionID.LiquidGold_InstantlyGainGold:
						int liquidGoldAmount = GetLiquidGoldAmount(intensity);
						creatureStruct.IncreaseGold((uint)liquidGoldAmount);
						break;
					
					case VesselExtensionID.BlacksmithsBrew_PermaAttackPower:
						GiveRewardToCreature(new Reward_BlacksmithsBrew_AttackPowerIncrease(), creatureStruct, intensity, luck);
						break;
						
					case VesselExtensionID.MapleSyrup_PermaMaxHealth:
						GiveRewardToCreature(new Reward_MapleSyrup_HealthIncrease(), creatureStruct, intensity, luck);
						break;
						
					case VesselExtensionID.RabbitSmoothie_PermaMovementSpeed:
						GiveRewardToCreature(new Reward_RabbitSmoothie_MovementSpeedIncrease(), creatureStruct, intensity, luck);
						break;
						
					case VesselExtensionID.GenieMist_PermaLuck:
						GiveRewardToCreature(new Reward_GenieMist_LuckIncrease(), creatureStruct, intensity, luck);
						break;

					// A fresh SeedFactory initialised from the vessel's stored seed drives the
					// pick, so the result depends on that seed rather than on shared random state.
					case VesselExtensionID.MysteryMixture:
						SeedFactory sf = new SeedFactory();
						sf.Init(mysteryMixtureSeed);
						VesselExtension vesselExtension = null;
						
						// Rerolls until the draw differs from this extension's id, so the nested
						// call below never lands on Mystery Mixture again and cannot recurse
						// through this case.
						while (vesselExtension == null || vesselExtension.id == id)
							vesselExtension = db.database2.GetRandomVesselExtension(sf);
							
						// The chosen extension's own rules apply at the same intensity, including
						// its debuff branch if it has one.
						vesselExtension.OnConsumedByCreatureStruct(creatureStruct, intensity, mysteryMixtureSeed);
						break;

					case VesselExtensionID.KangarooBroth_TempKnockback:
					case VesselExtensionID.ConcentratedClover_TempLuck:
						break;
				}
		}
		
		/// <summary>
		/// Rolls against the game's shared generic seed factory, so each grant advances that shared
		/// sequence, then gives the rolled reward to the creature.
		/// </summary>
		void GiveRewardToCreature(Reward reward, CreatureStruct creatureStruct, VesselIntensity intensity, byte luck)
		{
			reward.Roll(game.seedFactory_generic, intensity, luck);
			reward.RewardToCreature(creatureStruct);
		}
#endregion
		
#region properties
		public string Flavour
		{
			get
			{
				// Without a flavour string the property returns null rather than an empty string.
				if (languageString_flavour)
				{
					StringBuilder sb = New.StringBuilder(languageString_flavour.LocalisedString);
					
					switch (id)
					{
						case VesselExtensionID.BlacksmithsBrew_PermaAttackPower:
							// Only for Blacksmith's Brew is [blacksmith_name] substituted; other
							// ids return the localised text as is.
							sb.Replace("[blacksmith_name]", GetString("CreatureBody_BlacksmithMatthias"));
							break;
					}
					
					return sb.ToString();
				}
				
				return null;
			}
		}

		/// <summary>
		/// Intensity is read as its byte value, so intensity 3 gives 200 × 3 = 600 gold and
		/// intensity 17 gives 3400.
		/// </summary>
		int GetLiquidGoldAmount(VesselIntensity intensity)
		{
			return 200 * (byte)intensity;
		}
		
		/// <summary>
		/// The result starts with two newlines, a grey upper-cased label and a small-font spacer,
		/// so it is built to be appended after other text, as VesselStruct.GetRightPanelDescription
		/// does.
		/// </summary>
		public string GetDescription(VesselIntensity intensity)
		{
			bool usesDebuff = AppliesAdditionalBuff;
			string arrow = GetString(usesDebuff ? "Potion_AdditionalBuff" : "Potion_AdditionalEffect");
			string localString = "\n\n<size=12>" + "<color=#777777>" + arrow.ToUpper() + "</color></size><size=2>\n\n\n</size>";
			
			StringBuilder sb = New.StringBuilder(localString);
			
			if (usesDebuff)
			{
				// The [amount_seconds] replace runs over the whole builder after the duration text
				// is added, and uses BuffDuration as an int.
				sb.Add(BuffNameWithColorTag)
				.Add(" – ")
				.Add(BuffDescription)
				.Add(game.CurrentLanguage.singleSpace)
				.Add(GetString("Potion_LastsXSeconds"))
				.Replace("[amount_seconds]", (int)BuffDuration);
			}
			else
				switch (id)
				{
					case VesselExtensionID.LiquidGold_InstantlyGainGold:
						float liquidGoldAmount = GetLiquidGoldAmount(intensity);
						PrepDescription(sb, "Vessel_LiquidGold_Description", "<color=#FFD300>", (int)liquidGoldAmount, false);
						break;
						
					case VesselExtensionID.BlacksmithsBrew_PermaAttackPower:
						// Displayed reward amounts come from each reward type's static helper at
						// this intensity and are cast to int before formatting.
						float attackPowerIncrease = Reward_BlacksmithsBrew_AttackPowerIncrease.GetBaseDamage(intensity);
						PrepDescription(sb, "Vessel_BlacksmithsBrew_Description", "<color=#04b800>", (int)attackPowerIncrease, false);
						break;
						
					case VesselExtensionID.MapleSyrup_PermaMaxHealth:
						float healthIncrease = Reward_MapleSyrup_HealthIncrease.GetHealthIncrease(intensity);
						PrepDescription(sb, "Vessel_MapleSyrup_Description", "<color=#b80000>", (int)healthIncrease, false);
						break;
						
					case VesselExtensionID.RabbitSmoothie_PermaMovementSpeed:
						int percentSpeedBonus = Reward_RabbitSmoothie_MovementSpeedIncrease.GetSpeedAdjustment(intensity);
						PrepDescription(sb, "Vessel_RabbitSmoothie_Description", db.modifierColorProfile_default.mainTextColor.ToColorTag(), percentSpeedBonus, true);
						break;
						
					case VesselExtensionID.GenieMist_PermaLuck:
						int luckIncrease = Reward_GenieMist_LuckIncrease.GetLuckIncrease(intensity);
						PrepDescription(sb, "Vessel_GenieMist_Description", "<color=#FFD300>", luckIncrease, true);
						break;
						
					case VesselExtensionID.MysteryMixture:
						sb.Add(GetString("Vessel_MysteryMixture_Description"));
						break;
					
					default:
						// An id with no text here returns this marker string alone, dropping the
						// header built above.
						return "<VesselExtension.GetDescription>";
				}
			
			return sb.ToString();
		}
		
		/// <summary>
		/// [color_start], [color_stop] and [x] are replaced across the whole builder, not just the
		/// appended template. Example: Liquid Gold at intensity 2 gives 400, shown as +400 in the
		/// gold colour tag; usePercent adds a trailing %.
		/// </summary>
		void PrepDescription(StringBuilder sb, string descriptionStringID, string colorTag, int number, bool usePercent)
		{
			sb.Add(GetString(descriptionStringID))
			.Replace("[color_start]", colorTag)
			.Replace("[color_stop]", "</color>");
			
			StringBuilder numSb = New.StringBuilder("+").Add(NumberFormatter.FormatNumber(number));
			
			if (usePercent)
				numSb.Add("%");
			
			sb.Replace("[x]", numSb);
		}
		
		bool AppliesAdditionalBuff
		{
			get
			{
				return debuffID != DebuffID.Null;
			}
		}
		
		public string PotionName
		{
			get
			{
				return languageString_potionName.LocalisedString;
			}
		}
		
		public ushort BuffDuration
		{
			get
			{
				return buffDuration;
			}
		}
		
		/// <summary>
		/// Looked up from the database on every access, so BuffName, BuffDescription and
		/// BuffNameWithColorTag each trigger a fresh lookup.
		/// </summary>
		Debuff Debuff
		{
			get
			{
				return db.GetDebuffByID(debuffID);
			}
		}
		
		public string BuffName
		{
			get
			{
				return Debuff.Name;
			}
		}
		
		public string BuffDescription
		{
			get
			{
				return Debuff.Description;
			}
		}
		
		public string BuffNameWithColorTag
		{
			get
			{
				return BuffName.WrapWithColor(nameColor);
			}
		}
#endregion
	}
}
