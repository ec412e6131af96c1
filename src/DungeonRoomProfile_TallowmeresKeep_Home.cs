/*
 * Builds the fixed home room: a hall walled across rows 0 to 2 and columns 0 to 6, a lower area
 * reaching down to row -4, and a west exit behind an open door. An east door starts a scripted
 * sequence when opened and leads to an east corridor. The room also holds nine kittens on bedding,
 * props, a key gib, a waypoint and the home NPCs, with Lady Tallowmere given a wand. Doors, the
 * waypoint, Lady Tallowmere, her wand and the corridor get master net IDs before the blob is
 * imported last. The room to the east comes from db.dungeonRoomProfile_generic.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomProfile_TallowmeresKeep_Home : DungeonRoomProfile
	{
		public override DungeonRoomProfile AdjacentRoomProfile_East
		{
			get
			{
				return db.dungeonRoomProfile_generic;
			}
		}

		protected override void _PopulateStructsWithStuff(GameStruct gameStruct, NetworkedRoomStructBlob blob, DungeonRoomParams roomParams)
		{
			var netIDDatabase = gameStruct.netIDDatabase;
			var roomStruct = blob.roomStruct;

			// Rows 2, 1 and 0 are each walled across columns 0 to 6, 21 cells in all.
			roomStruct.AddWallVector(new Vector2(0f, 2f));
			roomStruct.AddWallVector(new Vector2(1f, 2f));
			roomStruct.AddWallVector(new Vector2(2f, 2f));
			roomStruct.AddWallVector(new Vector2(3f, 2f));
			roomStruct.AddWallVector(new Vector2(4f, 2f));
			roomStruct.AddWallVector(new Vector2(5f, 2f));
			roomStruct.AddWallVector(new Vector2(6f, 2f));

			roomStruct.AddWallVector(new Vector2(0f, 1f));
			roomStruct.AddWallVector(new Vector2(1f, 1f));
			roomStruct.AddWallVector(new Vector2(2f, 1f));
			roomStruct.AddWallVector(new Vector2(3f, 1f));
			roomStruct.AddWallVector(new Vector2(4f, 1f));
			roomStruct.AddWallVector(new Vector2(5f, 1f));
			roomStruct.AddWallVector(new Vector2(6f, 1f));

			roomStruct.AddWallVector(new Vector2(0f, 0f));
			roomStruct.AddWallVector(new Vector2(1f, 0f));
			roomStruct.AddWallVector(new Vector2(2f, 0f));
			roomStruct.AddWallVector(new Vector2(3f, 0f));
			roomStruct.AddWallVector(new Vector2(4f, 0f));
			roomStruct.AddWallVector(new Vector2(5f, 0f));
			roomStruct.AddWallVector(new Vector2(6f, 0f));

			//	Leave Home room

			var yy = -1.0f;

			// Row -1 is walled only at columns 0, 1, 5 and 6, which leaves 2 to 4 open. The same
			// yy also positions the west exit, its water, chest and door, the east wall cell and
			// the corridor. The east door and the guard use a literal -1 and would not follow a
			// change to yy.
			roomStruct.AddWallVector(new Vector2(0f, yy));
			roomStruct.AddWallVector(new Vector2(1f, yy));
			roomStruct.AddWallVector(new Vector2(5f, yy));
			roomStruct.AddWallVector(new Vector2(6f, yy));

			roomStruct.AddWallVector(new Vector2(1f, -2f));
			roomStruct.AddWallVector(new Vector2(2f, -2f));
			roomStruct.AddWallVector(new Vector2(3f, -2f));
			roomStruct.AddWallVector(new Vector2(4f, -2f));
			roomStruct.AddWallVector(new Vector2(5f, -2f));
			
			// Row -3 is walled only at column 3, between the full spans of columns 1 to 5 on rows
			// -2 and -4.
			roomStruct.AddWallVector(new Vector2(3f, -3f));

			roomStruct.AddWallVector(new Vector2(1f, -4f));
			roomStruct.AddWallVector(new Vector2(2f, -4f));
			roomStruct.AddWallVector(new Vector2(3f, -4f));
			roomStruct.AddWallVector(new Vector2(4f, -4f));
			roomStruct.AddWallVector(new Vector2(5f, -4f));

			//
			//	West Exit
			//
			roomStruct.AddWallVector(new Vector2(-1f, yy));
			// Together with the cell above, these extend row -1 five cells to the left (x -1 to
			// -5), and the water, chest and door below sit on those cells.
			roomStruct.AddWallVector(new Vector2(-2f, yy));
			roomStruct.AddWallVector(new Vector2(-3f, yy));
			roomStruct.AddWallVector(new Vector2(-4f, yy));
			roomStruct.AddWallVector(new Vector2(-5f, yy));

			var waterStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.Water_6x2, new Vector2(-5f, yy));
			blob.objectStructs.Add(waterStruct);

			var treasureStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.TreasureChest_Common_Unlocked, new Vector2(-2f, yy));
			blob.objectStructs.Add(treasureStruct);

			var doorStruct = new DungeonRoomObjectStruct_Door(new Vector2(-1f, yy));
				// This door starts open; the east door below gets no state set here.
				doorStruct.doorState = DoorState.Open;
			doorStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
			blob.objectStructs.Add(doorStruct);

			//	East Exit

			doorStruct = new DungeonRoomObjectStruct_Door(new Vector2(7f, -1f));
			doorStruct.tagID = TagID.Door_East_2;		
			doorStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
			// Opening this door runs ScriptedSequenceID.HomeRoomIntro_v2, and the door carries tag
			// Door_East_2.
			doorStruct.scriptedSequenceIDToExecuteOnOpen = ScriptedSequenceID.HomeRoomIntro_v2;
			blob.objectStructs.Add(doorStruct);

			{
				// The guard stands at (8,-1), the same cell the east corridor is spawned on later.
				var creatureStruct = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_Guard).CreateNpcCreatureStruct(new Vector2(8, -1), false, gameStruct);
				creatureStruct.conversationID = ConversationID.HomeGuard_HowToUseShield;
				blob.creatureStructs.Add(creatureStruct);
			}

			//	KITTEN

			var kittenPrefab = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_Kitten);

			// Four beds sit at half-cell offsets on row 2 and five on row 1, and each kitten's tag
			// is chosen by its index in this array.
			var kitVectors = new Vector2[]{
				new Vector2(1.5f, 2f),
				new Vector2(2.5f, 2f),
				new Vector2(3.5f, 2f),
				new Vector2(4.5f, 2f),

				new Vector2(1f, 1f),
				new Vector2(2f, 1f),
				new Vector2(3f, 1f),
				new Vector2(4f, 1f),
				new Vector2(5f, 1f),
			};

			// Each kitten spawns 0.117 above its bedding vector.
			var kitY = 0.117f;

			// Keys 0 to 8 match exactly the nine entries of kitVectors. A tenth vector with no key
			// would make kitNameForIndex[i] throw KeyNotFoundException.
			Dictionary<int, TagID> kitNameForIndex = new Dictionary<int, TagID>();

			kitNameForIndex.Add(0, TagID.Kitten01);
			kitNameForIndex.Add(1, TagID.Kitten02);
			kitNameForIndex.Add(2, TagID.Kitten03);
			kitNameForIndex.Add(3, TagID.Kitten04);

			kitNameForIndex.Add(4, TagID.Kitten05);
			kitNameForIndex.Add(5, TagID.Kitten06);
			kitNameForIndex.Add(6, TagID.Kitten07);
			kitNameForIndex.Add(7, TagID.Kitten08);
			kitNameForIndex.Add(8, TagID.Kitten09);

			for(int i = 0; i < kitVectors.Length; i++)
			{
				var kitVector = kitVectors[i];

				var woolPileStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.Bedding_Kittens, kitVector);
				blob.objectStructs.Add(woolPileStruct);

				var vec = kitVector;
				vec.y += kitY;
				var kittenStruct = kittenPrefab.CreateNpcCreatureStruct(
					vec,
					true,
					gameStruct
				);
				kittenStruct.tagID = kitNameForIndex[i];
				kittenStruct.throatMode = ThroatMode.KittenHomeRoomSqueaks;

				blob.creatureStructs.Add(kittenStruct);
			}

			//		Various and Sundry
			//


			//	sacks, yo

			var sack1_Struct = new DungeonRoomObjectStruct(DungeonRoomObjectID.Sack_Single, new Vector2(-0.15f, 1.5f));
			// The four sacks and the two small waters below are mirrored about x = 3: the pairs
			// -0.15 and 6.15, 0.4 and 5.6, and 0.215 and 5.785 each sum to 6.
			blob.objectStructs.Add(sack1_Struct);

			var sack2_Struct = new DungeonRoomObjectStruct(DungeonRoomObjectID.Sack_Double, new Vector2(0.4f, 2.15f));
			blob.objectStructs.Add(sack2_Struct);

			var sack1_Struct2 = new DungeonRoomObjectStruct(DungeonRoomObjectID.Sack_Single, new Vector2(6.15f, 1.5f));
			blob.objectStructs.Add(sack1_Struct2);

			var sack2_Struct2 = new DungeonRoomObjectStruct(DungeonRoomObjectID.Sack_Double, new Vector2(5.6f, 2.15f));
			blob.objectStructs.Add(sack2_Struct2);

			//	water left/right of sign
			var waterStruct2 = new DungeonRoomObjectStruct(DungeonRoomObjectID.Water_1x1, new Vector2(0.215f, -0.15f));
			blob.objectStructs.Add(waterStruct2);
			var waterStruct3 = new DungeonRoomObjectStruct(DungeonRoomObjectID.Water_1x1, new Vector2(5.785f, -0.15f));
			blob.objectStructs.Add(waterStruct3);

			var gibID = GibID.Key_Yellow;
			var gib = db.GetGibPrefabByID(gibID);
			// The gib gets a null Transform. Unlike the other structs, its position is set in
			// world units, converted from grid cell (2,0) by SpawnVector.ToWorldPosition.
			Transform t = null;
			var gibStruct = new GibStruct(gib, true, t);
			gibStruct.position = SpawnVector.ToWorldPosition(new Vector2(2, 0));
			blob.gibStructs.Add(gibStruct);

			//	Waypoint (1 from game start)

			var random2WaypointStruct = new WaypointStruct(DungeonRoomObjectID.Waypoint, new Vector2(3f, 0f), NetID.zero);
			// The waypoint was built with NetID.zero and only gets a real ID here.
			random2WaypointStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
			blob.objectStructs.Add(random2WaypointStruct);

			//	Review Rostrum
			var gavelStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.ReviewRostrum_v2, new Vector2(3f, -4f));
			// The rostrum at (3,-4), the cushion at (4,-4) and the ManatoothThing at (2,-4) share
			// row -4.
			blob.objectStructs.Add(gavelStruct);

			var cushionStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.NPC_World_6_ZephyrCushion_Thing, new Vector2(4f, -4f));
			blob.objectStructs.Add(cushionStruct);

			var manatoothStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.ManatoothThing, new Vector2(2f, -4f));
			blob.objectStructs.Add(manatoothStruct);


			//
			//	Creatures
			//

			//	Lady Tallowmere NPC
			var ladyTallowmerePrefab = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_LadyTallowmere);

			var ladyTallowmereStruct = ladyTallowmerePrefab.CreateNpcCreatureStruct(new Vector2(4f, 0f), true, gameStruct);
			ladyTallowmereStruct.tagID = TagID.LadyTallowmere;
			ladyTallowmereStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
			blob.creatureStructs.Add(ladyTallowmereStruct);

			// The wand is fixed to Tier1_Rarity1 and fire. Only the name index passed first is
			// rolled, from game.seedFactory_generic, while nameIndex 1 goes in as the last
			// argument.
			var rtcID = RarityTierComboID.Tier1_Rarity1;
			ushort nameIndex = 1;
			Element_Fire m_Element = db.element_fire;

			var tallowmereWandPrefab = db.GetWeaponPrefab(InventoryItemID.Weapon_TallowmereWand);
			var wandStruct = tallowmereWandPrefab.NewWeaponStruct(tallowmereWandPrefab.profile.GetRandomNameIndex(m_Element, rtcID, game.seedFactory_generic), db.rarityTierCombos[rtcID], m_Element, nameIndex);
			// The wand has its net ID before Lady Tallowmere equips it and before it is added to
			// blob.itemStructs.
			wandStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);

			ladyTallowmereStruct.AcquireOrEquipInventoryItemStruct(wandStruct, true, false);

			blob.itemStructs.Add(wandStruct);

			//	MR. BIGGUNS
			var mrMunchMorePrefab = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_MrBigguns);

			// The local names of these prefab variables differ from the IDs they are fetched with;
			// the ID passed to GetCreaturePrefabByID decides which NPC spawns.
			var mrBigGuns = mrMunchMorePrefab.CreateNpcCreatureStruct(new Vector2(1f,-2f), true, gameStruct);
			blob.creatureStructs.Add(mrBigGuns);

			//	BLACKSMITH MATTHIAS
			var mrMazaarPrefab = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_BlacksmithMatthias);

			var blacksmithMatthias = mrMazaarPrefab.CreateNpcCreatureStruct(new Vector2(1,-4), false, gameStruct);
			blob.creatureStructs.Add(blacksmithMatthias);

			//	OLD MAN MAZAAR
			var oldMazaarPrefab = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_OldManMazaar);

			var oldMazaar = oldMazaarPrefab.CreateNpcCreatureStruct(new Vector2(5,-4), true, gameStruct);
			blob.creatureStructs.Add(oldMazaar);

			//	PUNISHER
			var punisherPrefab = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_Punisher);

			var punisher = punisherPrefab.CreateNpcCreatureStruct(new Vector2(4,-2), false, gameStruct);
			blob.creatureStructs.Add(punisher);

			//	MERCHANT
			var merchantPrefab = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_Merchant);

			var merchantStruct = merchantPrefab.CreateNpcCreatureStruct(new Vector2(5,-2), true, gameStruct);
				merchantStruct.tagID = TagID.HomeRoomMerchant;
			blob.creatureStructs.Add(merchantStruct);

			// This walls the east door's cell (7,-1), next to the row -1 walls at columns 5 and 6.
			roomStruct.AddWallVector(new Vector2(7,yy));


			// The east corridor starts at (8,-1), one cell past the east door.
			var corridorSpawnVector = new Vector2(8,yy);
			var corridorStruct = new CorridorStruct(DungeonRoomObjectID.CorridorEast, corridorSpawnVector);
			corridorStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
			blob.objectStructs.Add(corridorStruct);

			

			//	----------

			netIDDatabase.ImportRoomBlob(blob);
		}
	}
}
