/*
 * Holds, for each vessel intensity, a localised adjective and a rarity tier combo, and fills the
 * database's list and dictionary of these profiles. RebuildVesselIntensityProfilesForDatabase
 * clears both collections and registers intensities 1 to 17 in ascending order, so list index
 * equals intensity minus one and the dictionary is keyed by the intensity value.
 */
namespace Tallowmere2
{
	public struct VesselIntensityProfile
	{
		public LanguageString languageString_adjective;
		public RarityTierComboID comboID;
		
		/// <summary>
		/// The adjective is resolved through the global database at construction, so that database
		/// must already hold its language strings.
		/// </summary>
		public VesselIntensityProfile(string adjectiveStringID, RarityTierComboID newComboID)
		{
			languageString_adjective = Database.GetDatabase().GetLanguageString(adjectiveStringID);
			comboID = newComboID;
		}
		
		public string Adjective
		{
			get
			{
				return languageString_adjective.LocalisedString;
			}
		}
		
		public static void RebuildVesselIntensityProfilesForDatabase(Database db)
		{
			db.list_vesselIntensityProfiles.Clear();
			db.dict_vesselIntensityProfiles.Clear();
			
			// Intensities pair with rarities in bands: 1–2 Rarity1, 3–4 Rarity2, 5–7 Rarity3, 8–10
			// Rarity4, 11–13 Rarity5, 14–15 Rarity6, 16–17 Rarity7.
			CreateProfile(db,  1, "Vessel_Intensity_1", RarityTierComboID.Tier1_Rarity1);
			CreateProfile(db,  2, "Vessel_Intensity_2", RarityTierComboID.Tier1_Rarity1);
			
			CreateProfile(db,  3, "Vessel_Intensity_3", RarityTierComboID.Tier1_Rarity2);
			CreateProfile(db,  4, "Vessel_Intensity_4", RarityTierComboID.Tier1_Rarity2);
			
			CreateProfile(db,  5, "Vessel_Intensity_5", RarityTierComboID.Tier1_Rarity3);
			CreateProfile(db,  6, "Vessel_Intensity_6", RarityTierComboID.Tier1_Rarity3);
			CreateProfile(db,  7, "Vessel_Intensity_7", RarityTierComboID.Tier1_Rarity3);
			
			CreateProfile(db,  8, "Vessel_Intensity_8", RarityTierComboID.Tier1_Rarity4);
			CreateProfile(db,  9, "Vessel_Intensity_9", RarityTierComboID.Tier1_Rarity4);
			CreateProfile(db, 10, "Vessel_Intensity_10", RarityTierComboID.Tier1_Rarity4);
			
			CreateProfile(db, 11, "Vessel_Intensity_11", RarityTierComboID.Tier1_Rarity5);
			CreateProfile(db, 12, "Vessel_Intensity_12", RarityTierComboID.Tier1_Rarity5);
			CreateProfile(db, 13, "Vessel_Intensity_13", RarityTierComboID.Tier1_Rarity5);
			
			CreateProfile(db, 14, "Vessel_Intensity_14", RarityTierComboID.Tier1_Rarity6);
			CreateProfile(db, 15, "Vessel_Intensity_15", RarityTierComboID.Tier1_Rarity6);

			CreateProfile(db, 16, "Vessel_Intensity_16", RarityTierComboID.Tier1_Rarity7);
			CreateProfile(db, 17, "Vessel_Intensity_17", RarityTierComboID.Tier1_Rarity7);
		}
		
		/// <summary>
		/// The byte is cast straight to VesselIntensity, so number must equal the enum's underlying
		/// value for that intensity.
		/// </summary>
		static void CreateProfile(Database db, byte number, string stringID, RarityTierComboID newComboID)
		{
			VesselIntensity vesselIntensity = (VesselIntensity)number;
			VesselIntensityProfile profile = new VesselIntensityProfile(stringID, newComboID);
			db.list_vesselIntensityProfiles.Add(profile);
			db.dict_vesselIntensityProfiles.Add(vesselIntensity, profile);
		}
	}
}
