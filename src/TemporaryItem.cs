using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Something a creature carries in place of its main item, such as a key or a kitten. The held
	/// copy is pooled by id; thrown or dropped, it turns back into its gib.
	/// </summary>
	public class TemporaryItem : TallowBehaviour
	{
		[Header("Temporary Item")]
		public TemporaryItemID id;
		public LanguageString languageString_name;
		/// <summary>
		/// The gib this item becomes when it leaves the creature's hands; none for items that
		/// leave nothing behind.
		/// </summary>
		public Gib gibPrefab;
		/// <summary>
		/// Multiplies the carrier's movement speed.
		/// </summary>
		public float speedModifier = 1f;
		public bool blocksHorizontalLineOfSightTraps;

		public string Name { get { return languageString_name.LocalisedString; } }

		/// <summary>
		/// Takes a pooled copy of the prefab's id, or makes a new one, and puts it in the hand
		/// point.
		/// </summary>
		public static TemporaryItem InstantiateTemporaryItem(TemporaryItem prefab, Transform parent)
		{
			TemporaryItem item = null;
			Dictionary<TemporaryItemID, List<TemporaryItem>> pool = Database.Global.temporaryItemPool;
			if(pool.TryGetValue(prefab.id, out List<TemporaryItem> pooled))
			{
				// Copies destroyed along with a scene are skipped.
				while(!item && pooled.Count > 0)
				{
					int index = pooled.Count - 1;
					item = pooled[index];
					pooled.RemoveAt(index);
				}
			}

			if(item)
				item.transform.parent = parent;
			else
				item = Instantiate(prefab, parent);

			Transform t = item.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			item.SetActiveIfNeeded();
			return item;
		}

		public void ReturnTemporaryItemToPool()
		{
			Dictionary<TemporaryItemID, List<TemporaryItem>> pool = db.temporaryItemPool;
			if(!pool.TryGetValue(id, out List<TemporaryItem> pooled))
			{
				pooled = new List<TemporaryItem>();
				pool.Add(id, pooled);
			}
			pooled.Add(this);

			transform.parent = db.transform;
			SetInactiveIfNeeded();
		}

		/// <summary>
		/// A full throw sends the item well forward; putting it down for a shield, a potion or a
		/// new item drops it just ahead; a dying carrier lets it pop straight up. No other file gives
		/// the speeds: these are stand-in values.
		/// </summary>
		public static Vector2 GetVelocityForThrow(TemporaryItemThrowEvent throwEvent, bool facingWest)
		{
			Vector2 velocity;
			switch(throwEvent)
			{
				case TemporaryItemThrowEvent.FullThrow:		velocity = new Vector2(8f, 6f); break;
				case TemporaryItemThrowEvent.CreatureDied:	velocity = new Vector2(0f, 6f); break;
				default:									velocity = new Vector2(2f, 4f); break;
			}
			if(facingWest)
				velocity.x = -velocity.x;
			return velocity;
		}

		/// <summary>
		/// Offline only (callers check): spawns this item's gib where the item is, registers it in
		/// the current room and throws it. The caller then unassigns the item.
		/// </summary>
		public void CreateGibAndThrowGib_OfflineOnly(CreatureBody body, TemporaryItemThrowEvent throwEvent)
		{
			if(!gibPrefab)
				return;

			GameStruct gameStruct = game.currentGameStruct;
			gibPrefab.transform.position = transform.position;
			Gib gib = gibPrefab.container.CreateGibFromPrefab(gibPrefab);
			Transform parentCreatureBodyCenterPoint = null;
			GibStruct gibStruct = gib.CreateNewGibStruct(true, true, parentCreatureBodyCenterPoint);
			gameStruct.netIDDatabase.ImportSingleGibStruct(gibStruct, gameStruct.CurrentDungeonRoomNetID);
			gib.OnGibStart();
			gib.thisRigidbody.velocity = GetVelocityForThrow(throwEvent, body.IsFacingWest);

			if(throwEvent == TemporaryItemThrowEvent.FullThrow)
				body.hopper.Hop();
		}

		/// <summary>
		/// Runs each frame in place of the main item's update while the item is held: the attack
		/// button of a player's creature throws it. Online, a creature this device controls sends the
		/// throw, with a new struct for the item's gib, and its own game does what the message does.
		/// </summary>
		public void OnCreatureBodyUpdate(CreatureBody body)
		{
			Creature creature = body.creature;
			if(!creature || !creature.player || !body.attackIsDown)
				return;

			if(device.IsOnline)
			{
				if(!creature.IsControlledByDevice)
					return;
				GameStruct gameStruct = game.currentGameStruct;
				GibStruct gibStruct = new GibStruct(gibPrefab, true, null);
				gibStruct.AssignNewNetID(gameStruct.netIDDatabase, gibStruct.AppropriateNetIDType);
				gibStruct.parentDungeonRoomNetID = gameStruct.CurrentDungeonRoomNetID;
				var info = new NetworkStruct_NetID_Byte_GibStruct(creature.creatureStruct.netID, (byte)TemporaryItemThrowEvent.FullThrow, gibStruct);
				network.message_throwTemporaryItem.SendToServer(info);
				network.message_throwTemporaryItem.ThrowTemporaryItem(info, gameStruct);
				return;
			}

			CreateGibAndThrowGib_OfflineOnly(body, TemporaryItemThrowEvent.FullThrow);
			creature.creatureStruct.UnassignTemporaryItem(true);
		}
	}
}
