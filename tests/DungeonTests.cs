/*
 * Checks room systems against small hand-built cases. Rooms are drawn as rows of text and turned
 * into open-cell lists, which feed both the A* grid and the trap-placement rules. The path checks
 * run the path job the way a creature does: start it, then poll until it finishes by itself. The
 * trap checks test placement against solid neighbours, reserved rows and columns, and cells
 * already taken, then write two trap structs into one buffer and read them back in order. The loot
 * check fills an inactive scene object with tiers, rarities and one shield profile, then rolls
 * items from fixed seeds.
 */
using System.Collections.Generic;
using LiteNetLib.Utils;
using Tallowmere2.Astar;
using UnityEngine;
using Xunit;

namespace Tallowmere2.Tests
{
    /// <summary>
    /// Rooms: the path finder over a room's open cells, where traps may be placed, and a trap's
    /// state carried in its struct.
    /// </summary>
    public class DungeonTests : GameTest
    {
        /// <summary>
        /// Open cells of a small room, from rows of text ('.' open, '#' solid); row 0 is the bottom.
        /// </summary>
        static DungeonRoomStruct Room(params string[] rowsTopDown)
        {
            // Only cells marked '.' are added. Every other cell, including any past the end of a
            // shorter line, is left out, and the checks below treat left-out cells as solid.
            var room = new DungeonRoomStruct(3);
            for (int row = 0; row < rowsTopDown.Length; row++)
            {
                // Rows are passed top-down but stored bottom-up, so the last string becomes row 0;
                // in a five-row room the first string becomes row 4.
                string line = rowsTopDown[rowsTopDown.Length - 1 - row];
                for (int x = 0; x < line.Length; x++)
                {
                    if (line[x] == '.') { room.AddWallVector(new Vector2(x, row)); }
                }
            }
            return room;
        }

        static List<Vector2> FindPathAsCreatureAIDoes(Grid grid, Vector2 from, Vector2 to)
        {
            var job = new Job_GetBestPath();
            // The out flag reports that the job is still running. It is asserted true, so the path
            // is known to come from the job finishing later, not from an immediate answer.
            job.StartJob_GetBestPath(grid, from, to, out bool waiting);
            Assert.True(waiting);
            // Polls up to 500 times with 5 ms sleeps, about 2.5 seconds, before the IsDone
            // assertion fails.
            for (int i = 0; i < 500 && !job.IsDone; i++) { System.Threading.Thread.Sleep(5); }
            Assert.True(job.IsDone);
            // bestPath is returned as the job left it; an unreachable goal gives an empty list, as
            // the last path assertion shows.
            return job.bestPath;
        }

        [Fact]
        public void PathFinderWalksTheRoomsOpenCellsAroundBlocks()
        {
            // Open cells here: column 1 and column 5 from row 1 to row 3, row 3 from x 1 to 5, and
            // (3,1), which has solid cells on all four sides.
            DungeonRoomStruct room = Room(
                "#######",
                "#.....#",
                "#.###.#",
                "#.#.#.#",
                "#######");
            var grid = new Grid(room.wallVectors);

            // Over the wall and down the far side: no corner of a block is cut.
            List<Vector2> path = FindPathAsCreatureAIDoes(grid, new Vector2(1, 1), new Vector2(5, 1));
            // The only route from (1,1) to (5,1) goes up column 1 to row 3, along row 3 and down
            // column 5: nine nodes, both ends included.
            Assert.Equal(new[] { new Vector2(1, 1), new Vector2(1, 2), new Vector2(1, 3), new Vector2(2, 3), new Vector2(3, 3), new Vector2(4, 3), new Vector2(5, 3), new Vector2(5, 2), new Vector2(5, 1) }, path);
            for (int i = 1; i < path.Count; i++)
            {
                Vector2 step = path[i] - path[i - 1];
                // Each step must change x or y by exactly one; a diagonal step would sum to 2.
                Assert.True(Mathf.Abs(step.x) + Mathf.Abs(step.y) == 1f, "diagonal step past a block corner at " + path[i]);
            }

            // A goal inside a block is moved to the nearest open cell; nodes are in world units.
            var job = new Job_GetBestPath();
            // The waiting flag is discarded, so this run checks only the result, not that the job
            // was still running when started.
            job.StartJob_GetBestPath(grid, new Vector2(1, 3), new Vector2(4, 4), out bool _);
            for (int i = 0; i < 500 && !job.IsDone; i++) { System.Threading.Thread.Sleep(5); }
            Assert.Equal(new Vector2(8, 6), job.GetNodeWorldPosition(99));

            // The walled-in cell cannot be reached: no path, and the creature stays where it is.
            Assert.Empty(FindPathAsCreatureAIDoes(grid, new Vector2(1, 1), new Vector2(3, 1)));
        }

        /// <summary>
        /// Builds a trap component of the given type on a fresh inactive GameObject, named after
        /// the id, and sets its id.
        /// </summary>
        static T Prefab<T>(DungeonRoomObjectID id) where T : Trap
        {
            var go = new GameObject(id.ToString());
            go.SetActive(false);
            T trap = go.AddComponent<T>();
            trap.id = id;
            return trap;
        }

        [Fact]
        public void TrapsGoOnlyWhereTheRoomsCellsAndEarlierTrapsAllow()
        {
            // Open cells form a 4-by-2 block, x 1 to 4 in rows 1 and 2, with solid cells on every
            // side.
            DungeonRoomStruct room = Room(
                "######",
                "#....#",
                "#....#",
                "######");
            Trap fireTrap = Prefab<Trap>(DungeonRoomObjectID.Trap_FireTrap);
            Trap spinner = Prefab<Trap_ElementalSpinner>(DungeonRoomObjectID.Trap_ElementalSpinner_Fire);
            var noColumns = new HashSet<int>();
            var noRows = new HashSet<int>();
            var noTraps = new HashSet<Vector2>();
            // Each check builds a TrapPosition for the named side and asks it about one cell. It
            // passes the room, the reserved columns and rows, the trap prefab and the cells
            // already taken.
            bool Valid(TrapPositionID at, Vector2 cell, Trap prefab, HashSet<int> columns, HashSet<int> rows, HashSet<Vector2> placed)
                => new TrapPosition { id = at }.IsValidFromWallVector(cell, room, columns, rows, prefab, placed);

            // Fixed to a solid cell on the side it names, never to an open one or inside a block.
            Assert.True(Valid(TrapPositionID.Ceiling, new Vector2(2, 2), fireTrap, noColumns, noRows, noTraps));
            // (2,1) has the open cell (2,2) above it, so it has no ceiling. At (2,2), the cell
            // above is in row 3, which is solid.
            Assert.False(Valid(TrapPositionID.Ceiling, new Vector2(2, 1), fireTrap, noColumns, noRows, noTraps));
            Assert.True(Valid(TrapPositionID.EastBlock, new Vector2(4, 1), fireTrap, noColumns, noRows, noTraps));
            // At (4,1) the east neighbour (5,1) is solid, but the west neighbour (3,1) is open.
            Assert.False(Valid(TrapPositionID.WestBlock, new Vector2(4, 1), fireTrap, noColumns, noRows, noTraps));
            // (0,1) is itself a solid cell.
            Assert.False(Valid(TrapPositionID.Floor, new Vector2(0, 1), fireTrap, noColumns, noRows, noTraps));
            // The middle needs all eight neighbours open.
            Assert.False(Valid(TrapPositionID.SpinnerTrap_Center, new Vector2(2, 1), fireTrap, noColumns, noRows, noTraps));

            // A reserved row stops side-wall traps, a reserved column ceiling and floor traps.
            Assert.False(Valid(TrapPositionID.EastBlock, new Vector2(4, 1), fireTrap, noColumns, new HashSet<int> { 1 }, noTraps));
            // Same cell and same reserved row as the line above; only the side differs.
            Assert.True(Valid(TrapPositionID.Floor, new Vector2(4, 1), fireTrap, noColumns, new HashSet<int> { 1 }, noTraps));
            // Reserving column 4, the cell's own x, is what rejects this floor trap.
            Assert.False(Valid(TrapPositionID.Floor, new Vector2(4, 1), fireTrap, new HashSet<int> { 4 }, noRows, noTraps));

            // A path-blocking trap keeps its cell and, for another blocker, the cells beside it.
            var placed = new HashSet<Vector2> { new Vector2(2, 2) };
            // (2,2) is now in the placed set, so the ceiling check that passed earlier fails.
            Assert.False(Valid(TrapPositionID.Ceiling, new Vector2(2, 2), fireTrap, noColumns, noRows, placed));
            Assert.True(Valid(TrapPositionID.Ceiling, new Vector2(3, 2), fireTrap, noColumns, noRows, placed));
            // (3,2) is next to the placed cell. The fire trap is accepted there but the spinner is
            // not, so which neighbour rule applies depends on the prefab passed in.
            Assert.False(Valid(TrapPositionID.Ceiling, new Vector2(3, 2), spinner, noColumns, noRows, placed));
        }

        [Fact]
        public void TrapStateTravelsInItsStruct()
        {
            // Database.Global is set, and both prefabs are registered by id, before any struct is
            // built or read back.
            var db = Database.Global = new GameObject("db").AddComponent<Database>();
            PinwheelTrap pinwheel = Prefab<PinwheelTrap>(DungeonRoomObjectID.Trap_Pinwheel);
            Trap fireTrap = Prefab<Trap>(DungeonRoomObjectID.Trap_FireTrap);
            db.dict_dungeonRoomObjects.Add(pinwheel.id, pinwheel);
            db.dict_dungeonRoomObjects.Add(fireTrap.id, fireTrap);
            var sf = new SeedFactory();
            sf.Init(9);

            // The pinwheel carries a leg between A (4,7) and B (12,7), currently moving from B to
            // A, with a three-second leg duration.
            TrapStruct wheel = TrapStruct.NewStructForPinwheel(pinwheel, new Vector2(2, 3), TrapPositionID.Ceiling, new Vector2(4, 7), new Vector2(12, 7), LerpPhase.BToA, 3f, sf);
            wheel.timer.SetNewDuration(3f);
            PlayerLoop.RunFrames(4);   // a quarter of the leg's three seconds would be 0.75
            // Sampled before writing. No frames run between here and the read-back comparison, so
            // the read timer should match to three decimals.
            float done = wheel.timer.PercentageDone;
            TrapStruct fire = new TrapStruct(fireTrap, new Vector2(5, 1), TrapPositionID.EastBlock, sf);

            var writer = new NetDataWriter();
            // Both structs go into one writer in order and must be read back in that same order.
            wheel.AddBytesToWriter(writer);
            fire.AddBytesToWriter(writer);
            // CopyData takes only the bytes written, not the writer's whole buffer.
            var reader = new NetDataReader(writer.CopyData());
            // Assert.IsType also fails if a struct of a different or base type comes back.
            var wheelRead = Assert.IsType<TrapStruct>(DungeonRoomObjectStruct.NewFromReader(reader));
            var fireRead = Assert.IsType<TrapStruct>(DungeonRoomObjectStruct.NewFromReader(reader));

            Assert.Equal(DungeonRoomObjectID.Trap_Pinwheel, wheelRead.id);
            Assert.Equal(TrapPositionID.Ceiling, wheelRead.positionID);
            Assert.Equal(new Vector2(4, 7), wheelRead.worldPositionA);
            Assert.Equal(new Vector2(12, 7), wheelRead.worldPositionB);
            Assert.Equal(LerpPhase.BToA, wheelRead.lerpPhase);
            Assert.Equal(3f, wheelRead.lerpDuration);
            Assert.False(wheelRead.timer.IsDone);
            Assert.Equal(done, wheelRead.timer.PercentageDone, 3);

            // The next struct in the same bytes starts where the trap's block ended.
            Assert.Equal(DungeonRoomObjectID.Trap_FireTrap, fireRead.id);
            Assert.Equal(new Vector2(5, 1), fireRead.spawnVector);
            Assert.Equal(TrapPositionID.EastBlock, fireRead.positionID);
            // The fire trap was made with the plain constructor, with no A/B positions or leg. So
            // B reads back as zero and its timer as done.
            Assert.Equal(Vector2.zero, fireRead.worldPositionB);
            Assert.True(fireRead.timer.IsDone);
        }

        [Fact]
        public void ChestLootFromASeedIsRepeatableAndTakesTheRoomsRarity()
        {
            // One inactive object hosts the game, the database, the tiers, the rarities, the
            // shield, its profile and the loot factory.
            var go = new GameObject("scene");
            go.SetActive(false);
            Game.Global = go.AddComponent<Game>();
            Database db = Database.Global = go.AddComponent<Database>();
            // Each tier and rarity is assigned to its database field and also kept in a local
            // array.
            ItemTier[] tiers = { db.itemTier_1 = go.AddComponent<ItemTier>(), db.itemTier_2 = go.AddComponent<ItemTier>(), db.itemTier_3 = go.AddComponent<ItemTier>(), db.itemTier_4 = go.AddComponent<ItemTier>(), db.itemTier_5 = go.AddComponent<ItemTier>() };
            Rarity[] rarities = { db.rarity1 = go.AddComponent<Rarity>(), db.rarity2 = go.AddComponent<Rarity>(), db.rarity3 = go.AddComponent<Rarity>(), db.rarity4 = go.AddComponent<Rarity>(), db.rarity5 = go.AddComponent<Rarity>(), db.rarity6 = go.AddComponent<Rarity>(), db.rarity7 = go.AddComponent<Rarity>() };
            // Rarity n (1 to 7) rolls n−1 modifiers: rarity1 rolls none, rarity4 rolls 3.
            for (int i = 0; i < rarities.Length; i++) { rarities[i].totalItemModifiersToRoll = (byte)i; }
            RarityTierCombo.RebuildForDatabase(db);
            ItemModifier.RebuildForDatabase(db);

            var shield = go.AddComponent<Shield>();
            shield.itemID = (InventoryItemID)1;
            var profile = go.AddComponent<InventoryItemProfile>();
            profile.prefab = shield;
            var names = new ItemNameElementPair();
            // Every LanguageString[] field of the name pair gets a three-slot array of nulls; the
            // fields are found by reflection rather than named here.
            foreach (var field in typeof(ItemNameElementPair).GetFields())
            {
                if (field.FieldType == typeof(LanguageString[])) { field.SetValue(names, new LanguageString[3]); }
            }
            profile.itemNameElementPairs = new[] { names };
            LootFactory loot = go.AddComponent<LootFactory>();

            // Each roll gets a fresh SeedFactory and a fresh NetIDDatabase, so two rolls with the
            // same seed, room and luck start from the same state.
            InventoryItemStruct Roll(int seed, ushort room, byte luck)
            {
                var sf = new SeedFactory();
                sf.Init(seed);
                var iddb = new NetIDDatabase();
                // The room number goes into three arguments, and the rarity combo is passed as
                // Null; the assertions below show the roll then picks one.
                InventoryItemStruct item = loot.CreateAndInsertItemStruct(sf, iddb, false, true, false, false, false, profile, null, room, room, RarityTierComboID.Null, luck, false, room, VesselExtensionID.Null);
                // The new item must already be registered under its net id in the database it was
                // given.
                Assert.Same(item, iddb.GetInventoryItemStruct(item.netID));
                return item;
            }

            InventoryItemStruct first = Roll(42, 12, 0);
            Assert.IsType<ShieldStruct>(first);
            // Seed 42 in room 12 lands on Tier1_Rarity4. Rarity4 was set to roll 3 modifiers,
            // which gives the count of 3 below.
            Assert.Equal(RarityTierComboID.Tier1_Rarity4, first.RarityTierCombo.comboID);
            Assert.Equal(12, first.droppedFromRoomNumber);
            Assert.Equal(3, first.itemModifiers.Count);
            InventoryItemStruct again = Roll(42, 12, 0);
            // Same seed and fresh state give the same name index and the same modifier keys.
            Assert.Equal(first.nameIndex, again.nameIndex);
            Assert.Equal(first.itemModifiers.Keys, again.itemModifiers.Keys);

            // A lucky roll lifts a low room's loot by one or two rooms.
            Assert.InRange(Roll(42, 3, 100).droppedFromRoomNumber, 4, 5);
            // In room 1 with no luck, the same seed gives Tier1_Rarity1.
            Assert.Equal(RarityTierComboID.Tier1_Rarity1, Roll(42, 1, 0).RarityTierCombo.comboID);
        }
    }
}
