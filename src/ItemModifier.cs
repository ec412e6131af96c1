/*
 * Base for item modifiers: it rebuilds the database registry with one instance per modifier type,
 * formats amounts as colored +X text, and defines the network byte format. Writing puts the ushort
 * ItemModifierID, then header 1 and the subclass payload when UsesCustomData is true, then 255.
 * Reading peeks at the ID and has the global database's instance for that ID build a fresh object
 * through _CreateNewFromReader. That object's constructor then calls ImportFromReader to consume
 * the bytes.
 */
using LiteNetLib.Utils;
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class ItemModifier : Alterant {
		/// <summary>
		/// Subclass headers reuse the value 1, but they are read in their own loop, so the two
		/// never clash.
		/// </summary>
		const byte HeaderByte_CustomData = 1;

		/// <summary>
		/// The registry is cleared first so a rebuild starts empty. Entries are keyed by
		/// ItemModifierID, so each type needs its own override. The 0 or null arguments are
		/// placeholders, since the key does not depend on them.
		/// </summary>
		public static void RebuildForDatabase(Database db){
			db.dict_itemModifiers.Clear();

			AddModifierToDatabase(db, new ItemModifier_ExtraCritChance(0));

			AddModifierToDatabase(db, new ItemModifier_ExtraCritDamage(0));
			
			AddModifierToDatabase(db, new ItemModifier_ExtraDeathstrikeChance(0));

			AddModifierToDatabase(db, new ItemModifier_ExtraGoldFind(0));

			AddModifierToDatabase(db, new ItemModifier_Knockback(null));

			AddModifierToDatabase(db, new ItemModifier_ExtraMaxHealth(0));
			
			AddModifierToDatabase(db, new ItemModifier_ExtraLuck(0));

			AddModifierToDatabase(db, new ItemModifier_ExtraMovementSpeed(0));

			AddModifierToDatabase(db, new ItemModifier_ModifyProjectileSize(null));


			AddModifierToDatabase(db, new ItemModifier_AllResist(0));

			AddModifierToDatabase(db, new ItemModifier_PhysicalResist(0));

			AddModifierToDatabase(db, new ItemModifier_FireResist(0));

			AddModifierToDatabase(db, new ItemModifier_LightningResist(0));

			AddModifierToDatabase(db, new ItemModifier_PoisonResist(0));

			AddModifierToDatabase(db, new ItemModifier_ArcaneResist(0));

			AddModifierToDatabase(db, new ItemModifier_StunImmunity());

			AddModifierToDatabase(db, new ItemModifier_PoisonImmunity());


			AddModifierToDatabase(db, new ItemModifier_Multishot());
			
			AddModifierToDatabase(db, new ItemModifier_LifestealChance(0));
			
			AddModifierToDatabase(db, new ItemModifier_LifestealAmount(0));

			AddModifierToDatabase(db, new ItemModifier_Magnetism(0));

			AddModifierToDatabase(db, new ItemModifier_HealthOnKill(0));

			AddModifierToDatabase(db, new ItemModifier_ChestFind(0));

			AddModifierToDatabase(db, new ItemModifier_HeartFind(0));

			AddModifierToDatabase(db, new ItemModifier_HeartHealing(0));
			
			AddModifierToDatabase(db, new ItemModifier_BouncyProjectiles());
		}

		static void AddModifierToDatabase(Database db, ItemModifier itemModifier) {
			db.dict_itemModifiers.Add(itemModifier.ItemModifierID, itemModifier);
		}


		/// <summary>
		/// Example: 5 becomes the color tag, then +5, then the closing tag. The percent variant
		/// below adds % before the closing tag.
		/// </summary>
		protected string FormatAmountAsPlusX(int amount) {
			return New.StringBuilder(db.color_modifierDivNumber.ToColorTag()).Add("+").Add(amount).AddClosingColorTag().ToString();
		}

		protected string FormatAmountAsPlusXPercent(int amount) {
			return New.StringBuilder(db.color_modifierDivNumber.ToColorTag()).Add("+").Add(amount).Add("%").AddClosingColorTag().ToString();
		}

		/// <summary>
		/// The default accepts any item; subclasses such as the all-resist modifier narrow it.
		/// </summary>
		public virtual bool CanBeAddedTo(InventoryItemStruct itemStruct) {
			return true;
		}

		/// <summary>
		/// Peeking leaves the ID in place for ImportFromReader to remove. A type without a
		/// _CreateNewFromReader override yields null after logging an error.
		/// </summary>
		public static ItemModifier NewFromReader(NetDataReader reader) {
			var itemModifierID = (ItemModifierID)reader.PeekUShort();
			return Database.Global.GetItemModifierByID(itemModifierID)._CreateNewFromReader(reader);
		}
		/// <summary>
		/// Header 1 hands off to the subclass, which consumes its payload and its own 255. A 0 is
		/// skipped, other bytes log an error, and running out of bytes also ends the loop. Example
		/// for an all-resist amount of 5: ID, 1, 1, ushort 5, 255, 255.
		/// </summary>
		protected void ImportFromReader(NetDataReader reader) {
			reader.GetUShort(); // Remove the itemModifierID.
								// ... It has already been read, ie. the ItemModifier exists already (though without custom data) since the instance's VirtualFunction _CreateNewFromReader is called.
								// ... At this point we are only interested in the byte-padded custom data, which is unique to the instance, and not a global type property like ItemModifierID.
								// ... We need to peek the ushort to find out which type of modifier we're dealing with without jumping ahead in the reader.

			while(reader.AvailableBytes>0){
				var headerByte = reader.GetByte();
				switch(headerByte){ // Always terminate with byte 255.
					case HeaderByte_CustomData:
						_ImportFromReader(reader);
						break;
					case 255:
						return;
					case 0: break;
					default:
						Debug.LogError("ERROR: ItemModifier "+GetType().Name+" does not have a case for headerByte "+headerByte);
						break;
				}
			}
		}
		/// <summary>
		/// The final 255 is written even without custom data, so the reader always finds an end
		/// marker.
		/// </summary>
		public void AddBytesToWriter(NetDataWriter writer) {
			writer.Put((ushort)ItemModifierID);
			if(UsesCustomData){
				writer.Put((byte)HeaderByte_CustomData);
				_AddBytesToWriter(writer);
			}
			writer.Put((byte)255);
		}


        /// <summary>
        /// The fallback text is the class name in angle brackets.
        /// </summary>
        public override string ShortStringForInventoryItem {
			get{
				return "<"+GetType().Name+">";
			}
		}
		public virtual ItemModifierID ItemModifierID {
			get{
				Debug.LogError("ERROR: ItemModifierID has not been overridden for "+GetType().Name);
				return ItemModifierID.Null;
			}
		}
		public virtual bool UsesCustomData {
			get {
				return false;
			}
		}
		public virtual ItemModifier _CreateNewFromReader(NetDataReader reader) {
			Debug.LogError("ERROR: ItemModifier.CreateFromReader has not been overridden for "+GetType().Name);
			return null;
		}
		protected virtual void _ImportFromReader(NetDataReader reader){}
		protected virtual void _AddBytesToWriter(NetDataWriter writer){}

		public virtual ItemModifier NewFromRolling(RarityTierCombo combo, SeedFactory seedFactory) {
			Debug.LogError("ERROR: ItemModifier.NewFromRolling has not been overridden for "+GetType().Name);
			return null;
		}
	}
}
