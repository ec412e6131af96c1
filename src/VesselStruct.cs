/*
 * Describes one potion: its intensity, an optional extension id, a cached healing amount and, for
 * Mystery Mixture, a stored seed. RollNewVesselStruct generates a new one from a SeedFactory and a
 * room number. Name and GetRightPanelDescription turn it into localised text and delegate the
 * extension part to the VesselExtension looked up by id. Over the network it travels as tagged
 * fields: AddBytesToWriter writes tag/value pairs ending with 255, and the NetDataReader
 * constructor reads them back in any order.
 */
using System.Text;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	[System.Serializable()]
	public class VesselStruct : TallowClass
	{
		/// <summary>
		/// Tags 1, 2 and 4 are still accepted by the reader but their byte is skipped; 255 marks
		/// the end of a vessel's fields.
		/// </summary>
		const byte HeaderByte_VesselType = 1;
		const byte HeaderByte_VesselRank = 2;
		const byte HeaderByte_VesselExtensionID = 3;
		const byte HeaderByte_AvailableCharges = 4;
		const byte HeaderByte_VesselIntensity = 6;
		const byte HeaderByte_MysteryMixtureSeedInt = 7;

		public VesselExtensionID extensionID;
		
		public VesselIntensity intensity;
		
		/// <summary>
		/// Not written by AddBytesToWriter, so a deserialised vessel recomputes it on first access.
		/// </summary>
		[Header("Assigned @ Runtime")]
		uint _healingValue;
		public int mysteryMixtureSeedInt;
		
		/// <summary>
		/// The mystery seed is drawn from the same SeedFactory the caller rolled with, and its
		/// lower bound of 1 keeps it off 0, which AddBytesToWriter treats as absent.
		/// </summary>
		public VesselStruct(VesselIntensity newIntensity, VesselExtensionID newExtensionID, SeedFactory seedFactory)
		{
			intensity = newIntensity;
			extensionID = newExtensionID;
			
			if (extensionID == VesselExtensionID.MysteryMixture)
				mysteryMixtureSeedInt = seedFactory.GetRandomInt(1, int.MaxValue);
		}

		public float HealingDuration
		{
			get
			{
				return 6;
			}
		}

		public uint HealingValue
		{
			get
			{
				// 0 doubles as "not yet computed", so a spreadsheet value of 0 is fetched again on
				// every read.
				if (_healingValue == 0)
					_healingValue = Spreadsheet.GetVesselHealingValue(intensity, extensionID);
					
				return _healingValue;
			}
		}
		
		public string Name
		{
			get
			{
				// Three naming forms: no extension gives the intensity-specific health potion
				// adjective with the generic potion name; Weak intensity gives the extension name
				// alone; any other intensity puts the profile adjective before the extension name.
				if (extensionID == VesselExtensionID.Null)
					return New.StringBuilder(GetString("Vessel_Adjective_PotionName"))
					.Replace("[adjective]", RegularHealthPotionAdjective)
					.Replace("[potion_name]", GetString("Vessel_HealthPotion"))
					.ToString();
				
				if (intensity == VesselIntensity.Weak)
					return VesselExtension.PotionName;
				
				VesselIntensityProfile profile = intensity.Profile();
				
				return New.StringBuilder(GetString("Vessel_Adjective_PotionName"))
				.Replace("[adjective]", profile.Adjective)
				.Replace("[potion_name]", VesselExtension.PotionName)
				.ToString();
			}
		}
		
		string RegularHealthPotionAdjective
		{
			get
			{
				string stringID;
				
				// Switches on the intensity's byte value; values outside 1 to 17 log an error and
				// yield null.
				switch ((byte)intensity)
				{
					case 1:
						stringID = "Vessel_HealthPotion_1";
						break;
					
					case 2:
						stringID = "Vessel_HealthPotion_2";
						break;
					
					case 3:
						stringID = "Vessel_HealthPotion_3";
						break;
					
					case 4:
						stringID = "Vessel_HealthPotion_4";
						break;
					
					case 5:
						stringID = "Vessel_HealthPotion_5";
						break;
					
					case 6:
						stringID = "Vessel_HealthPotion_6";
						break;
					
					case 7:
						stringID = "Vessel_HealthPotion_7";
						break;
					
					case 8:
						stringID = "Vessel_HealthPotion_8";
						break;
					
					case 9:
						stringID = "Vessel_HealthPotion_9";
						break;
					
					case 10:
						stringID = "Vessel_HealthPotion_10";
						break;
					
					case 11:
						stringID = "Vessel_HealthPotion_11";
						break;
					
					case 12:
						stringID = "Vessel_HealthPotion_12";
						break;
					
					case 13:
						stringID = "Vessel_HealthPotion_13";
						break;
					
					case 14:
						stringID = "Vessel_HealthPotion_14";
						break;
					
					case 15:
						stringID = "Vessel_HealthPotion_15";
						break;
						
					case 16:
						stringID = "Vessel_HealthPotion_16";
						break;
						
					case 17:
						stringID = "Vessel_HealthPotion_17";
						break;
						
					default:
						Debug.LogError("ERROR: VesselStruct.RegularHealthPotionAdjective does not have case for " + (byte)intensity);
						return null;
				}
				
				return GetString(stringID);
			}
		}
		
		public string RegularHealthPotionFlavour
		{
			get
			{
				string stringID;
				
				switch ((byte)intensity)
				{
					case 1:
						stringID = "Vessel_HealthPotion_1_Flavour";
						break;
					
					case 2:
						stringID = "Vessel_HealthPotion_2_Flavour";
						break;
					
					case 3:
						stringID = "Vessel_HealthPotion_3_Flavour";
						break;
					
					case 4:
						stringID = "Vessel_HealthPotion_4_Flavour";
						break;
					
					case 5:
						stringID = "Vessel_HealthPotion_5_Flavour";
						break;
					
					case 6:
						stringID = "Vessel_HealthPotion_6_Flavour";
						break;
					
					case 7:
						stringID = "Vessel_HealthPotion_7_Flavour";
						break;
					
					case 8:
						stringID = "Vessel_HealthPotion_8_Flavour";
						break;
					
					case 9:
						stringID = "Vessel_HealthPotion_9_Flavour";
						break;
					
					case 10:
						stringID = "Vessel_HealthPotion_10_Flavour";
						break;
					
					case 11:
						stringID = "Vessel_HealthPotion_11_Flavour";
						break;
					
					case 12:
						stringID = "Vessel_HealthPotion_12_Flavour";
						break;
					
					case 13:
						stringID = "Vessel_HealthPotion_13_Flavour";
						break;
					
					case 14:
						stringID = "Vessel_HealthPotion_14_Flavour";
						break;
					
					case 15:
						stringID = "Vessel_HealthPotion_15_Flavour";
						break;
						
					case 16:
						stringID = "Vessel_HealthPotion_16_Flavour";
						break;
						
					case 17:
						stringID = "Vessel_HealthPotion_17_Flavour";
						break;
						
					default:
						Debug.LogError("ERROR: VesselStruct.RegularHealthPotionFlavour does not have case for " + (byte)intensity);
						return null;
				}
				
				return GetString(stringID);
			}
		}
		
		/// <summary>
		/// The optional grey header matches the style of the one VesselExtension.GetDescription
		/// adds, and the extension's text is appended after the healing line.
		/// </summary>
		public string GetRightPanelDescription(bool showGreyHealingDurationHeader)
		{
			StringBuilder sb = new StringBuilder();
			
			if (showGreyHealingDurationHeader)
				sb.Add("<size=12>" + "<color=#777777>" + GetString("Potion_HealingEffect").ToUpper() + "</color></size><size=2>\n\n\n</size>");

			int healingDurationInt = (int)HealingDuration;

			// With HealingDuration fixed at 6, the text reads as X health over 6 seconds, with the
			// health and the time each wrapped in their own colour.
			if (healingDurationInt > 0)
				sb.Add(GetString("Potion_RecoverXHealthOverYSeconds"))
				.Replace("[x]", NumberFormatter.FormatNumber((int)HealingValue))
				.Replace("[y]", NumberFormatter.FormatNumber(healingDurationInt))
				.Replace("[health_color_start]", "<color=#05e500>")
				.Replace("[health_color_stop]", "</color>")
				.Replace("[time_color_start]", "<color=#00d8e6>")
				.Replace("[time_color_stop]", "</color>");
			else
				sb.Add(GetString("Potion_RecoverXHealthInstantly"))
				.Replace("[x]", NumberFormatter.FormatNumber((int)HealingValue));

			VesselExtension vesselExtension = VesselExtension;
			
			if (vesselExtension != null)
				sb.Add(vesselExtension.GetDescription(intensity));

			return sb.ToString();
		}
		
		public VesselExtension VesselExtension
		{
			get
			{
				if (extensionID != VesselExtensionID.Null)
					return db.database2.GetVesselExtension(extensionID);
				else
					return null;
			}
		}
		
		public bool HasVesselExtension
		{
			get
			{
				return extensionID != VesselExtensionID.Null;
			}
		}
		
		/// <summary>
		/// A forceIntensity of 0 means no override, so intensity comes from the spreadsheet for the
		/// room number. Draws happen in a fixed order: extension check, any extension picks, then
		/// the mystery seed in the constructor, so the same SeedFactory state yields the same
		/// vessel.
		/// </summary>
		public static VesselStruct RollNewVesselStruct(SeedFactory seedFactory, ushort roomNumberForItemLevel, VesselIntensity forceIntensity, bool isForMerchant)
		{
			VesselIntensity intensity = (byte)forceIntensity == 0 ?
																	Spreadsheet.GetVesselIntensityForRoomNumber(roomNumberForItemLevel) :
																	forceIntensity;
			
			VesselExtensionID extensionID;
			// Only a draw of 2 grants an extension.
			bool rollToSeeIfVesselHasExtension = (seedFactory.GetRandomInt(0, 3) == 2);
			
			if (rollToSeeIfVesselHasExtension)
			{
				Database2 db = Database.Global.database2;
				VesselExtension vesselExtension;
				
				// For merchants, extensions with canBeStockedByMerchant false are rerolled, each
				// retry consuming another draw.
				do
				{
					vesselExtension = db.GetRandomVesselExtension(seedFactory);
				}
				while (isForMerchant && !vesselExtension.canBeStockedByMerchant);
				
				extensionID = vesselExtension.id;
			}
			else
				extensionID = VesselExtensionID.Null;
			
			return new VesselStruct(intensity, extensionID, seedFactory);
		}
		
		/// <summary>
		/// Reads tag bytes until the data runs out or tag 255 appears; a tag absent from the data
		/// leaves its field at the default. A tag not listed in the switch is taken as a lone byte
		/// with no payload.
		/// </summary>
		public VesselStruct(NetDataReader reader)
		{
			while (reader.AvailableBytes > 0)
				switch (reader.GetByte())
				{
					case HeaderByte_VesselType:
						reader.GetByte();
						break;
						
					case HeaderByte_VesselRank:
						reader.GetByte();
						break;
						
					case HeaderByte_VesselExtensionID:
						extensionID = (VesselExtensionID)reader.GetUShort();
						break;
						
					case HeaderByte_AvailableCharges:
						reader.GetByte();
						break;
						
					case HeaderByte_VesselIntensity:
						intensity = (VesselIntensity)reader.GetByte();
						break;
						
					case HeaderByte_MysteryMixtureSeedInt:
						mysteryMixtureSeedInt = reader.GetInt();
						break;
						
					case 255:
						return;
				}
		}
			
		public void AddBytesToWriter(NetDataWriter writer)
		{
			// Extension and seed are written only when set, intensity every time; the trailing 255
			// lets the reader stop even when more data follows in the same buffer.
			if (extensionID != VesselExtensionID.Null)
			{
				writer.Put(HeaderByte_VesselExtensionID);
				writer.Put((ushort)extensionID);
			}
			
			writer.Put(HeaderByte_VesselIntensity);
			writer.Put((byte)intensity);
			
			if (mysteryMixtureSeedInt != 0)
			{
				writer.Put(HeaderByte_MysteryMixtureSeedInt);
				writer.Put(mysteryMixtureSeedInt);
			}

			writer.Put((byte)255);
		}
	}
}
