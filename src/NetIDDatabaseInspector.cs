/*
 * Copies the values of a NetIDDatabase's dictionaries into public lists on a component attached to
 * a new GameObject, where Unity can display them. Each dictionary is walked in enumeration order,
 * and every value goes into its general list. Some values are also added to one more specific
 * list, chosen by runtime type or, for gibs, by ID.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class NetIDDatabaseInspector : TallowBehaviour
	{
		public List<NetID> currentNetIDs = new List<NetID>();
		public List<CreatureStruct> creatureStructs = new List<CreatureStruct>();
		public List<DungeonRoomObjectStruct> dungeonRoomObjectStructs = new List<DungeonRoomObjectStruct>();
		public List<DungeonRoomStruct> dungeonRoomStructs = new List<DungeonRoomStruct>();
		public List<GameStruct> gameStructs = new List<GameStruct>();
		public List<GibStruct> gibStructs = new List<GibStruct>();
		public List<PlayerStruct> playerStructs = new List<PlayerStruct>();
		public List<ProjectileStruct> projectileStructs = new List<ProjectileStruct>();
		public List<InventoryItemStruct> inventoryItemStructs = new List<InventoryItemStruct>();
		public List<WeaponStruct> weaponStructs = new List<WeaponStruct>();
		public List<TrapStruct> trapStructs = new List<TrapStruct>();
		public List<CorridorStruct> corridorStructs = new List<CorridorStruct>();
		public List<DungeonRoomObjectStruct_Door> doorStructs = new List<DungeonRoomObjectStruct_Door>();
		public List<GibStruct_Soul> soulStructs = new List<GibStruct_Soul>();
		public List<GibStruct> keyStructs = new List<GibStruct>();
		public List<SimpleItemStruct> simpleItemStructs = new List<SimpleItemStruct>();


		/// <summary>
		/// Each call creates a fresh GameObject named after the note, and nothing here removes it,
		/// so repeated calls leave several inspector objects in the scene.
		/// </summary>
		public static NetIDDatabaseInspector InspectDatabase(NetIDDatabase iddb, string note)
		{
			GameObject gameObject = new GameObject();
			gameObject.name = "NetIDDatabaseInspector: " + note;
			NetIDDatabaseInspector inspector = gameObject.AddComponent<NetIDDatabaseInspector>();
			foreach (KeyValuePair<NetID, CreatureStruct> pair in iddb.creatureStructs)
			{
				inspector.creatureStructs.Add(pair.Value);
			}
			foreach (KeyValuePair<NetID, DungeonRoomObjectStruct> pair in iddb.dungeonRoomObjectStructs)
			{
				inspector.dungeonRoomObjectStructs.Add(pair.Value);
				// The first matching type test wins, so a room object lands in at most one of the
				// trap, corridor or door lists besides the general one.
				if (pair.Value is TrapStruct)
				{
					TrapStruct trapStruct = (TrapStruct)pair.Value;
					inspector.trapStructs.Add(trapStruct);
				}
				else if (pair.Value is CorridorStruct)
				{
					CorridorStruct corridorStruct = (CorridorStruct)pair.Value;
					inspector.corridorStructs.Add(corridorStruct);
				}
				else if (pair.Value is DungeonRoomObjectStruct_Door)
				{
					DungeonRoomObjectStruct_Door doorStruct = (DungeonRoomObjectStruct_Door)pair.Value;
					inspector.doorStructs.Add(doorStruct);
				}
			}
			foreach (KeyValuePair<NetID, DungeonRoomStruct> pair in iddb.dungeonRoomStructs)
			{
				inspector.dungeonRoomStructs.Add(pair.Value);
			}
			foreach (KeyValuePair<NetID, GameStruct> pair in iddb.gameStructs)
			{
				inspector.gameStructs.Add(pair.Value);
			}
			foreach (KeyValuePair<NetID, GibStruct> pair in iddb.gibStructs)
			{
				GibStruct gibStruct = pair.Value;
				inspector.gibStructs.Add(gibStruct);
				// Souls are tested before the key IDs, so a soul gib never enters the key list,
				// while yellow and white keys share keyStructs.
				if (gibStruct is GibStruct_Soul)
				{
					inspector.soulStructs.Add((GibStruct_Soul)gibStruct);
				}
				else if (gibStruct.id == GibID.Key_Yellow || gibStruct.id == GibID.Key_White)
				{
					inspector.keyStructs.Add(gibStruct);
				}
			}
			foreach (KeyValuePair<NetID, PlayerStruct> pair in iddb.playerStructs)
			{
				inspector.playerStructs.Add(pair.Value);
			}
			foreach (KeyValuePair<NetID, ProjectileStruct> pair in iddb.projectileStructs)
			{
				inspector.projectileStructs.Add(pair.Value);
			}
			foreach (KeyValuePair<NetID, InventoryItemStruct> pair in iddb.inventoryItemStructs)
			{
				inspector.inventoryItemStructs.Add(pair.Value);
				// The type test picks the list, but the value added comes from the
				// ThisWeaponStruct or ThisSimpleItemStruct accessor rather than a direct cast.
				if (pair.Value is WeaponStruct)
				{
					inspector.weaponStructs.Add(pair.Value.ThisWeaponStruct);
				}
				else if (pair.Value is SimpleItemStruct)
				{
					inspector.simpleItemStructs.Add(pair.Value.ThisSimpleItemStruct);
				}
			}
			return inspector;
		}
	}
}
