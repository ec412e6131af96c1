/*
 * Item modifier raising all resistances by a stored ushort amount, limited to shields and armour.
 * The amount is rolled from the item level and written as header 1, the value, then 255. The
 * private reader constructor reads it back.
 */
using LiteNetLib.Utils;
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class ItemModifier_AllResist : ItemModifier {
		const byte HeaderByte_Amount = 1;

		ushort amount;
		
		/// <summary>
		/// Used only by _CreateNewFromReader; the amount stays 0 unless the payload carries header
		/// 1.
		/// </summary>
		ItemModifier_AllResist(NetDataReader reader) {
			ImportFromReader(reader);
		}
		public ItemModifier_AllResist(ushort newAmount){
			amount = newAmount;
		}
		
		public override ItemModifierID ItemModifierID {
			get {
				return ItemModifierID.AllResist;
			}
		}
		public override bool UsesCustomData {
			get {
				return true;
			}
		}
		public override ItemModifier _CreateNewFromReader(NetDataReader reader) {
			return new ItemModifier_AllResist(reader);
		}
		/// <summary>
		/// Header 1 reads the ushort amount and 255 ends the payload. Any other byte is skipped
		/// without reading data.
		/// </summary>
		protected override void _ImportFromReader(NetDataReader reader) {
			while(reader.AvailableBytes>0){
				var headerByte = reader.GetByte();
				switch(headerByte){ // Always terminate with byte 255.
					case HeaderByte_Amount:
						amount = reader.GetUShort();
						break;

					case 255:
						return;
				}
			}
		}
		protected override void _AddBytesToWriter(NetDataWriter writer) {
			writer.Put((byte)HeaderByte_Amount);
			writer.Put(amount);

			writer.Put((byte)255);
		}

		public override ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory) {
			var r = combo.ItemLevel + 3; // We want our top end to be +3 from our item level, ie. level 5 caps at +8.
			// The roll is cast to ushort, the same type the amount is stored and sent as.
			return new ItemModifier_AllResist((ushort)seedFactory.GetRandomInt(1,r));
		}

        public override string ShortStringForInventoryItem {
			get {
				// Example: an amount of 4 fills [x] with +4, wrapped in the modifier number color.
				return New.StringBuilder(GetString("Modifier_XAllResist").Replace("[x]", FormatAmountAsPlusX(amount))).ToString();
			}
		}

		public override ushort AllResist {
			get {
				return amount;
			}
		}

		/// <summary>
		/// This narrows the base default, which accepts every item.
		/// </summary>
		public override bool CanBeAddedTo(InventoryItemStruct itemStruct) {
			return itemStruct.IsShieldOrArmour;
		}
	}
}
