/*
 * Lays out the fixed end room of the demo: a corridor, a walled block, cage traps, props, locked
 * kittens, two cultists, and the NPC_LadyTallowmere creature holding a fire wand. Every position
 * is hard-coded; most are offsets from roomPos, which sits one unit east of the corridor at (1,
 * 0). Walls are registered before the traps, and the randomness for the traps and the wand name
 * comes from game.seedFactory_generic. The method ends by importing the blob into the
 * netIDDatabase so networked structs can be found by ID. CreateKittenStruct builds each kitten's
 * creature struct.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomProfile_DemoEndRoom : DungeonRoomProfile
    {
        /// <summary>
        /// Reached through the base PopulateStructsWithStuff once the room struct's netID and
        /// roomID are set; everything built here is appended to the blob's object, creature and
        /// item lists.
        /// </summary>
        protected override void _PopulateStructsWithStuff(GameStruct gameStruct, NetworkedRoomStructBlob blob, DungeonRoomParams roomParams)
        {
            NetIDDatabase netIDDatabase = gameStruct.netIDDatabase;
            DungeonRoomStruct roomStruct = blob.roomStruct;
            
            // Every position built with a Plus offset derives from this origin, so moving basePos
            // shifts the corridor and, through roomPos, everything placed relative to it.
            Vector2 basePos = Vector2.zero;
            
            
            // Corridor
            CorridorStruct corridorStruct = new CorridorStruct(DungeonRoomObjectID.CorridorWest, basePos);
            // The corridor gets a master netID here; no AssignNewNetID call is made in this method
            // for the decoy, walls, traps, props or kittens.
            corridorStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
            blob.objectStructs.Add(corridorStruct);
            // roomPos = (0, 0) + (1, 0) = (1, 0); from it, the last wall at roomPos.Plus(11, -3)
            // lands at (12, -3).
            Vector2 roomPos = basePos.Plus(1.0f, 0.0f);
            
            // Rendering Decoy
            DungeonRoomObjectStruct renderingDecoyStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.RenderingDecoy, roomPos);
            blob.objectStructs.Add(renderingDecoyStruct);
            
            // Map out all walls for the entire room first.
            // This is so the subsequent traps spawned for the cage can collect walls in their visibility ray logic.
            // Otherwise, we would see the interior parts of the cage walls, because the skin compensation logic wouldn't
            // have been able to see the position of all the walls yet.
            roomStruct.AddWallVector(roomPos);
            roomStruct.AddWallVector(roomPos.Plus(1.0f, 0.0f));
            roomStruct.AddWallVector(roomPos.Plus(2.0f, 2.0f));
            roomStruct.AddWallVector(roomPos.Plus(3.0f, 2.0f));
            roomStruct.AddWallVector(roomPos.Plus(4.0f, 2.0f));
            roomStruct.AddWallVector(roomPos.Plus(5.0f, 2.0f));
            roomStruct.AddWallVector(roomPos.Plus(6.0f, 2.0f));
            roomStruct.AddWallVector(roomPos.Plus(7.0f, 2.0f));
            roomStruct.AddWallVector(roomPos.Plus(8.0f, 2.0f));
            roomStruct.AddWallVector(roomPos.Plus(9.0f, 2.0f));
            roomStruct.AddWallVector(roomPos.Plus(10.0f, 2.0f));
            roomStruct.AddWallVector(roomPos.Plus(11.0f, 2.0f));
            roomStruct.AddWallVector(roomPos.Plus(2.0f, 1.0f));
            roomStruct.AddWallVector(roomPos.Plus(3.0f, 1.0f));
            roomStruct.AddWallVector(roomPos.Plus(4.0f, 1.0f));
            roomStruct.AddWallVector(roomPos.Plus(5.0f, 1.0f));
            roomStruct.AddWallVector(roomPos.Plus(6.0f, 1.0f));
            roomStruct.AddWallVector(roomPos.Plus(7.0f, 1.0f));
            roomStruct.AddWallVector(roomPos.Plus(8.0f, 1.0f));
            roomStruct.AddWallVector(roomPos.Plus(9.0f, 1.0f));
            roomStruct.AddWallVector(roomPos.Plus(10.0f, 1.0f));
            roomStruct.AddWallVector(roomPos.Plus(11.0f, 1.0f));
            roomStruct.AddWallVector(roomPos.Plus(2.0f, 0.0f));
            roomStruct.AddWallVector(roomPos.Plus(3.0f, 0.0f));
            roomStruct.AddWallVector(roomPos.Plus(4.0f, 0.0f));
            roomStruct.AddWallVector(roomPos.Plus(5.0f, 0.0f));
            roomStruct.AddWallVector(roomPos.Plus(6.0f, 0.0f));
            roomStruct.AddWallVector(roomPos.Plus(7.0f, 0.0f));
            roomStruct.AddWallVector(roomPos.Plus(8.0f, 0.0f));
            roomStruct.AddWallVector(roomPos.Plus(9.0f, 0.0f));
            roomStruct.AddWallVector(roomPos.Plus(10.0f, 0.0f));
            roomStruct.AddWallVector(roomPos.Plus(11.0f, 0.0f));
            roomStruct.AddWallVector(roomPos.Plus(2.0f, -1.0f));
            roomStruct.AddWallVector(roomPos.Plus(3.0f, -1.0f));
            roomStruct.AddWallVector(roomPos.Plus(4.0f, -1.0f));
            roomStruct.AddWallVector(roomPos.Plus(5.0f, -1.0f));
            roomStruct.AddWallVector(roomPos.Plus(6.0f, -1.0f));
            roomStruct.AddWallVector(roomPos.Plus(7.0f, -1.0f));
            roomStruct.AddWallVector(roomPos.Plus(8.0f, -1.0f));
            roomStruct.AddWallVector(roomPos.Plus(9.0f, -1.0f));
            roomStruct.AddWallVector(roomPos.Plus(10.0f, -1.0f));
            roomStruct.AddWallVector(roomPos.Plus(11.0f, -1.0f));
            roomStruct.AddWallVector(roomPos.Plus(2.0f, -2.0f));
            roomStruct.AddWallVector(roomPos.Plus(3.0f, -2.0f));
            roomStruct.AddWallVector(roomPos.Plus(4.0f, -2.0f));
            roomStruct.AddWallVector(roomPos.Plus(5.0f, -2.0f));
            roomStruct.AddWallVector(roomPos.Plus(6.0f, -2.0f));
            roomStruct.AddWallVector(roomPos.Plus(7.0f, -2.0f));
            roomStruct.AddWallVector(roomPos.Plus(8.0f, -2.0f));
            roomStruct.AddWallVector(roomPos.Plus(9.0f, -2.0f));
            roomStruct.AddWallVector(roomPos.Plus(10.0f, -2.0f));
            roomStruct.AddWallVector(roomPos.Plus(11.0f, -2.0f));
            roomStruct.AddWallVector(roomPos.Plus(2.0f, -3.0f));
            roomStruct.AddWallVector(roomPos.Plus(3.0f, -3.0f));
            roomStruct.AddWallVector(roomPos.Plus(4.0f, -3.0f));
            roomStruct.AddWallVector(roomPos.Plus(5.0f, -3.0f));
            roomStruct.AddWallVector(roomPos.Plus(6.0f, -3.0f));
            roomStruct.AddWallVector(roomPos.Plus(7.0f, -3.0f));
            roomStruct.AddWallVector(roomPos.Plus(8.0f, -3.0f));
            roomStruct.AddWallVector(roomPos.Plus(9.0f, -3.0f));
            roomStruct.AddWallVector(roomPos.Plus(10.0f, -3.0f));
            roomStruct.AddWallVector(roomPos.Plus(11.0f, -3.0f));
            
            
            
            
            // Cage traps
            TrapStruct trapStruct;
            // Index 0 of the spike trap group is the prefab used for every cage, so reordering
            // trapPrefabs changes what spawns here.
            Trap cagePrefab = db.trapGroup_spikes.trapPrefabs[0];  // Grab the cage prefab.
            var seedFactory = game.seedFactory_generic; // So the cages are consistent across network.
            // The east column holds six cages at x offset 11, covering every y offset from -3 to 2
            // along the east edge of the wall block.
            trapStruct = new TrapStruct(cagePrefab, roomPos.Plus(11.0f, -3.0f), TrapPositionID.EastBlock, seedFactory);
            blob.objectStructs.Add(trapStruct);
            trapStruct = new TrapStruct(cagePrefab, roomPos.Plus(11.0f, -2.0f), TrapPositionID.EastBlock, seedFactory);
            blob.objectStructs.Add(trapStruct);
            trapStruct = new TrapStruct(cagePrefab, roomPos.Plus(11.0f, -1.0f), TrapPositionID.EastBlock, seedFactory);
            blob.objectStructs.Add(trapStruct);
            trapStruct = new TrapStruct(cagePrefab, roomPos.Plus(11.0f, 0.0f), TrapPositionID.EastBlock, seedFactory);
            blob.objectStructs.Add(trapStruct);
            trapStruct = new TrapStruct(cagePrefab, roomPos.Plus(11.0f, 1.0f), TrapPositionID.EastBlock, seedFactory);
            blob.objectStructs.Add(trapStruct);
            trapStruct = new TrapStruct(cagePrefab, roomPos.Plus(11.0f, 2.0f), TrapPositionID.EastBlock, seedFactory);
            blob.objectStructs.Add(trapStruct);
            
            // The west column at x offset 2 has five cages and skips y offset 0, the same row as
            // the exit door at offset (1, 0).
            trapStruct = new TrapStruct(cagePrefab, roomPos.Plus(2.0f, 2.0f), TrapPositionID.WestBlock, seedFactory);
            blob.objectStructs.Add(trapStruct);
            trapStruct = new TrapStruct(cagePrefab, roomPos.Plus(2.0f, 1.0f), TrapPositionID.WestBlock, seedFactory);
            blob.objectStructs.Add(trapStruct);
            trapStruct = new TrapStruct(cagePrefab, roomPos.Plus(2.0f, -1.0f), TrapPositionID.WestBlock, seedFactory);
            blob.objectStructs.Add(trapStruct);
            trapStruct = new TrapStruct(cagePrefab, roomPos.Plus(2.0f, -2.0f), TrapPositionID.WestBlock, seedFactory);
            blob.objectStructs.Add(trapStruct);
            trapStruct = new TrapStruct(cagePrefab, roomPos.Plus(2.0f, -3.0f), TrapPositionID.WestBlock, seedFactory);
            blob.objectStructs.Add(trapStruct);
            
            
            // Meatsacks
            DungeonRoomObjectStruct meatSackStruct_0 = new DungeonRoomObjectStruct(DungeonRoomObjectID.MeatSack, roomPos.Plus(4.5f, 1.7f));
            blob.objectStructs.Add(meatSackStruct_0);
            DungeonRoomObjectStruct meatSackStruct_1 = new DungeonRoomObjectStruct(DungeonRoomObjectID.MeatSack, roomPos.Plus(6.5f, 2.0f));
            blob.objectStructs.Add(meatSackStruct_1);
            DungeonRoomObjectStruct meatSackStruct_2 = new DungeonRoomObjectStruct(DungeonRoomObjectID.MeatSack, roomPos.Plus(8.5f, 1.7f));
            blob.objectStructs.Add(meatSackStruct_2);
            
            // Meat gibs on floor
            DungeonRoomObjectStruct floorGibStruct_0 = new DungeonRoomObjectStruct(DungeonRoomObjectID.FloorGib, roomPos.Plus(2.215f, 1.55f));
            blob.objectStructs.Add(floorGibStruct_0);
            DungeonRoomObjectStruct floorGibStruct_1 = new DungeonRoomObjectStruct(DungeonRoomObjectID.FloorGib, roomPos.Plus(10.785f, 1.55f));
            blob.objectStructs.Add(floorGibStruct_1);
            DungeonRoomObjectStruct floorGibStruct_2 = new DungeonRoomObjectStruct(DungeonRoomObjectID.FloorGib, roomPos.Plus(5.285f, 0.55f));
            blob.objectStructs.Add(floorGibStruct_2);
            DungeonRoomObjectStruct floorGibStruct_3 = new DungeonRoomObjectStruct(DungeonRoomObjectID.FloorGib, roomPos.Plus(7.715f, 0.55f));
            blob.objectStructs.Add(floorGibStruct_3);


            // Cultist Sacrifice
            DungeonRoomObjectStruct cultistSacrificeStruct = new DungeonRoomObjectStruct(DungeonRoomObjectID.CultistSacrifice, roomPos.Plus(6.5f, -3.0f));
            blob.objectStructs.Add(cultistSacrificeStruct);


            // Kittens
            float kittenZigZagWidth = 0.6f;
            blob.creatureStructs.Add(CreateKittenStruct(gameStruct, roomPos.Plus(3.0f + (kittenZigZagWidth*-1.0f), -1.0f)));
            blob.creatureStructs.Add(CreateKittenStruct(gameStruct, roomPos.Plus(3.0f + (kittenZigZagWidth* 0.0f), -1.0f)));
            blob.creatureStructs.Add(CreateKittenStruct(gameStruct, roomPos.Plus(3.0f + (kittenZigZagWidth* 1.0f), -1.0f)));
            blob.creatureStructs.Add(CreateKittenStruct(gameStruct, roomPos.Plus(6.0f + (kittenZigZagWidth* 0.0f), 0.0f)));
            blob.creatureStructs.Add(CreateKittenStruct(gameStruct, roomPos.Plus(10.0f + (kittenZigZagWidth* -1.0f), -1.0f)));
            blob.creatureStructs.Add(CreateKittenStruct(gameStruct, roomPos.Plus(10.0f + (kittenZigZagWidth* 0.0f), -1.0f)));
            blob.creatureStructs.Add(CreateKittenStruct(gameStruct, roomPos.Plus(10.0f + (kittenZigZagWidth* 1.0f), -1.0f)));
            
            
            // Powder Kegs
            DungeonRoomObjectStruct powderKegs_0 = new DungeonRoomObjectStruct(DungeonRoomObjectID.PowderKeg, roomPos.Plus(3.3f, 0.0f));
            blob.objectStructs.Add(powderKegs_0);
            DungeonRoomObjectStruct powderKegs_1 = new DungeonRoomObjectStruct(DungeonRoomObjectID.PowderKeg, roomPos.Plus(9.7f, 0.0f));
            blob.objectStructs.Add(powderKegs_1);
            
            
            // Exit Door
            DungeonRoomObjectStruct_Door door = new DungeonRoomObjectStruct_Door(roomPos.PlusX(1.0f));
            door.doorState = DoorState.Open;
            blob.objectStructs.Add(door);
            
            
            // Character cinematic
            bool shouldStartFrozenForIntroSequence = true;
            CreaturePrefab hydraCreaturePrefab = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_HydraCultist);
            CreatureStruct hydraStruct0 = hydraCreaturePrefab.CreateNpcCreatureStruct(new Vector2(6.0f,-0.7f), shouldStartFrozenForIntroSequence, gameStruct);
            // Each NPC gets its own conversationID; only NPC_LadyTallowmere also gets a tagID and
            // a master netID in this method.
            hydraStruct0.conversationID = ConversationID.DemoEnd_Cultist01;
            blob.creatureStructs.Add(hydraStruct0);
            CreatureStruct hydraStruct1 = hydraCreaturePrefab.CreateNpcCreatureStruct(new Vector2(9.0f,-0.7f), shouldStartFrozenForIntroSequence, gameStruct);
            hydraStruct1.conversationID = ConversationID.DemoEnd_Cultist02;
            blob.creatureStructs.Add(hydraStruct1);
            CreatureStruct ladyTallowmereStruct = db.GetCreaturePrefabByID(CreaturePrefabID.NPC_LadyTallowmere).CreateNpcCreatureStruct(new Vector2(7.5f,-0.7f), shouldStartFrozenForIntroSequence, gameStruct);
            ladyTallowmereStruct.tagID = TagID.LadyTallowmere;
            ladyTallowmereStruct.conversationID = ConversationID.DemoEnd_LadyTallowmere;
            ladyTallowmereStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
            blob.creatureStructs.Add(ladyTallowmereStruct);
            
            
            // Give Lady Tallowmere a wand.
            RarityTierComboID rarityTier = RarityTierComboID.Tier1_Rarity1;
            ushort elementLevel = 1;
            Element element = db.element_fire;
            Weapon weaponPrefab = db.GetWeaponPrefab(InventoryItemID.Weapon_TallowmereWand);
            WeaponStruct ladyTallowmereWand = weaponPrefab.NewWeaponStruct(weaponPrefab.profile.GetRandomNameIndex(element, rarityTier, game.seedFactory_generic), db.rarityTierCombos[rarityTier], element, elementLevel);
            ladyTallowmereWand.AssignNewNetID(netIDDatabase, NetIDType.Master);   // You need an ID because it needs to be synced across the network.
            // The wand goes both into the creature's inventory and into blob.itemStructs, so it is
            // in the blob that ImportRoomBlob registers below.
            ladyTallowmereStruct.AcquireOrEquipInventoryItemStruct(ladyTallowmereWand, true, false);
            blob.itemStructs.Add(ladyTallowmereWand);
            
            
            // After everything else is done, make sure structs are populated in the netIDDatabase,
            // otherwise the net sync will fail to identify the items from their IDs.
            netIDDatabase.ImportRoomBlob(blob);
        }
        
        
        // Create Kitten Struct =============================================================
        private CreatureStruct CreateKittenStruct(GameStruct gameStruct, Vector2 newSpawnVector)
        {
            // Builds one kitten from the LockedAreaKitten prefab; the constructor receives both
            // the spawn vector and its SpawnVector.ToWorldPosition conversion, with faction_light
            // as the faction.
            Vector2 kittenSpawnVector = newSpawnVector;
            CreaturePrefab kittenCreaturePrefab = db.GetCreaturePrefabByID(CreaturePrefabID.LockedAreaKitten);
            // The object initializer runs after the constructor, so tagID Kitten_DemoEnd and
            // throatMode KittenDistressedLocked replace whatever the constructor set for those
            // fields.
            CreatureStruct result = new CreatureStruct(gameStruct, kittenCreaturePrefab, kittenCreaturePrefab.CreatureBody, kittenCreaturePrefab.characterClass,
                kittenSpawnVector, SpawnVector.ToWorldPosition(kittenSpawnVector), uint.MaxValue, null, Vector2.zero, true, 0U, 0U, 0U, 1, false, NetID.zero, 0U, 
                db.faction_light, false, CreatureSpawnType.Regular)
            {
                tagID = TagID.Kitten_DemoEnd,
                throatMode = ThroatMode.KittenDistressedLocked
            };
            return result;
        }
    }
}
