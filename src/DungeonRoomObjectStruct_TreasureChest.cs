/*
 * Treasure chest record that tracks the chest's state, its timer, the NetID of the item inside and
 * whether it belongs to an elite, and syncs these through the extra-data block. Interaction is a
 * two-step cycle: a Closed chest starts shaking, and once it is Open a second interaction hands
 * the item to the creature and starts closing. The item is looked up through the parent NetID
 * database each time ItemStruct is read.
 */
using System;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public class DungeonRoomObjectStruct_TreasureChest : DungeonRoomObjectStruct
	{
		const byte HeaderByte_Chest_State = 1;
		const byte HeaderByte_Chest_Timer = 2;
		const byte HeaderByte_Chest_InventoryItemNetID = 3;
		const byte HeaderByte_Chest_BelongsToElite = 4;

		[Header("DungeonRoomObjectStruct: Treasure Chest")]
		public TreasureChestState chestState;
		public NetID currentItemNetID;
		public DungeonRoomObject_TreasureChest chest;
		public bool belongsToElite;
		public NetID eliteCreatureNetID;
		public CreatureStruct __TEMP__eliteCreatureStruct;

		public override void DoOpeningSequence(CreatureStruct creatureStruct, bool consumeTempItem)
		{
			// Closed starts the Shaking state and clears the creature's interactable. Open gives
			// the item, auto-equipping it only when it is equippable and judged worth it, zeroes
			// the item NetID, notifies a player-controlled creature, then starts Closing. Other
			// states do nothing.
			if(chestState == TreasureChestState.Closed)
			{
				chest.SetChestState(TreasureChestState.Shaking, null);
				var creature = creatureStruct.creature;
				creature.body.currentInteractable = null;
				Player player = creature.player;
				if(player)
					player.AddVibration_OpenTreasureChest(DungeonRoomObject_TreasureChest.ShakingDuration);
			}
			else if(chestState == TreasureChestState.Open)
			{
				var creature = creatureStruct.creature;
				var itemStruct = ItemStruct;

				bool autoEquip = false;
				if(itemStruct.IsEquippable) { autoEquip = itemStruct.IsWorthEquippingFor(creatureStruct); }
				creatureStruct.AcquireOrEquipInventoryItemStruct(itemStruct, autoEquip);
				currentItemNetID = NetID.zero;

				if(creature.player)
				{
					var notifSys = game.notificationSystem;
					NotificationSystem.CreateNotification(
						itemStruct.NotificationSprite,
						GetString("COMMON_ItemAcquired"),
						itemStruct.Name,
						notifSys.colorProfile_green);
				}

				creature.body.currentInteractable = null;

				chest.SetChestState(TreasureChestState.Closing, null);
			}
		}

		public override bool CanBeActivatedByCreatureStruct(CreatureStruct creatureStruct)
		{
			if(creatureStruct == null)
				return false;

			// Activation needs a Closed or Open chest whose item is not reserved for another
			// player.
			if(chestState == TreasureChestState.Closed || chestState == TreasureChestState.Open)
			{
				var itemStruct = ItemStruct;
				if(!itemStruct.IsReservedForSomeoneElse(creatureStruct.ParentPlayerStruct)) { return true; }
			}

			return false;
		}


		public InventoryItemStruct ItemStruct { get { return parentNetIDDatabase.GetInventoryItemStruct(currentItemNetID); } }
		protected override bool UsesCustomExtendedData { get { return true; } }


		public Timer timer = new Timer();

		public DungeonRoomObjectStruct_TreasureChest(NetDataReader reader) { _ImportDataFromReader(reader); }

		public DungeonRoomObjectStruct_TreasureChest(Vector2 newSpawnVector, NetID newItemNetID, DungeonRoomStruct newRoomStruct)
		{
			id = DungeonRoomObjectID.TreasureChest;
			spawnVector = newSpawnVector;
			parentDungeonRoomNetID = newRoomStruct.netID;
			chestState = TreasureChestState.Closed;
			currentItemNetID = newItemNetID;

			var netIDDatabase = newRoomStruct.parentNetIDDatabase;
			// The new struct takes a master NetID and registers itself in the room's database, so
			// lookups by NetID can find it.
			AssignNewNetID(netIDDatabase, NetIDType.Master);
			netIDDatabase.InsertDungeonRoomObjectStruct(this);
		}

		protected override void _ImportExtraDataFromReader(NetDataReader reader)
		{
			while(reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();
				switch(headerByte)
				{
					case HeaderByte_Chest_State:						chestState = (TreasureChestState)reader.GetByte(); break;
					case HeaderByte_Chest_Timer: { var timerData = reader.GetTimerData(); timer.ImportTimerData(timerData); break; }
					case HeaderByte_Chest_InventoryItemNetID: currentItemNetID = new NetID(reader); break;
					// This header has no payload: its presence alone sets belongsToElite.
					case HeaderByte_Chest_BelongsToElite:
					{
						belongsToElite = true;
						break;
					}
					case 255:		return;
				}
			}
		}

		protected override void _AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(HeaderByte_Chest_State);
			writer.Put((byte)chestState);

			if(!timer.IsDone)
			{
				writer.Put(HeaderByte_Chest_Timer);
				writer.Put(timer.TimerData);
			}

			// A zero NetID means the chest is empty, so the item header is left out. For example,
			// after the item is taken, only the state and, if still running, the timer are
			// written.
			if(currentItemNetID.ushortValue > 0)
			{
				writer.Put(HeaderByte_Chest_InventoryItemNetID);
				currentItemNetID.AddBytesToWriter(writer);
			}

			if(belongsToElite)
			{
				writer.Put(HeaderByte_Chest_BelongsToElite);
			}

			writer.Put((byte)255);
		}

		protected override void _ApplyValuesToDungeonRoomObject(DungeonRoomObject roomObject)
		{
			chest = (DungeonRoomObject_TreasureChest)roomObject;
			chest.chestStruct = this;
			// The chest object shows an item only while an item NetID is held, and the state is
			// then applied with the current timer data.
			if(currentItemNetID.ushortValue > 0) { chest.InstantiateFakeObject(); }
			chest.SetChestState(chestState, timer.TimerData);
		}
	}
}
