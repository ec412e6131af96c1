/*
 * Builds one dungeon room in the scene from the structs held in the current game struct's netID
 * database, and tears it down again. BeginLoadingFromDungeonRoomNetID records the room's netID,
 * empties the room, picks a skin and enables the component. Update then moves a state machine
 * forward one stage per call, in this order: it instantiates room objects, derives block and wall
 * grid cells, places walls, fades and skirtings, applies room modifiers, spawns creatures, decals,
 * gibs and projectiles, builds an A* grid and places the players. At Ready it disables itself.
 * Grid cells are multiplied by Scale to get world positions. Visual pieces are recycled through
 * paired active and available lists; EmptyDungeonRoom and HardResetDungeonRoom send them back.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Tallowmere2.Astar;

namespace Tallowmere2
{
    /// <summary>
    /// Owns the per-room object lists and pools and drives the staged loading sequence through its
    /// enabled flag and the state field.
    /// </summary>
    public class DungeonRoom : TallowBehaviour
    {
        [Header("DungeonRoom")]
        public DungeonRoomState state;
        /// <summary>
        /// Supplies the block, wall and skirting prefabs and the pools of idle instances that the
        /// Create methods draw from. It is chosen in BeginLoadingFromDungeonRoomNetID before any
        /// stage runs.
        /// </summary>
        public DungeonRoomSkin skin;
        public Transform blockContainer;
        public Transform skirtingContainer;
        public Transform wallContainer;
        public Transform wallFadeContainer;
        public Transform outerBlockFadeContainer;
        public Transform creatureContainer;
        public Transform decalContainer;
        public Transform gibContainer;
        public Transform projectileContainer;
        public Transform trapContainer;
        /// <summary>
        /// Turned on in the Ready stage only when the soot particle option is enabled.
        /// </summary>
        public DungeonRoomSootEmitter sootEmitter;

        [Header("Creature SpawnPoints/SpawnObjects")]
        public Transform tiltedRotationHelper;
        public Transform tiltedRotationHelper_carrot;
        [Header("Vectors")]
        private Dictionary<Vector2, Vector2> finalWallVectors = new Dictionary<Vector2, Vector2>();
        /// <summary>
        /// Set of grid cells that hold a block, with each key equal to its value. It is filled only
        /// by CreateBlockAtVectorIfNeeded, and every fade and skirting pass reads it.
        /// </summary>
        public Dictionary<Vector2, Vector2> blockVectors = new Dictionary<Vector2, Vector2>();
        public List<Creature> startingCreatures = new List<Creature>();
        /// <summary>
        /// Maps a spawn cell to the creature placed there, so each cell gets at most one starting
        /// creature.
        /// </summary>
        public Dictionary<Vector2, Creature> dictionary_spawnVectors_startingCreatures = new Dictionary<Vector2, Creature>();
        public List<DungeonRoomObject> instantiatedDungeonRoomObjects = new List<DungeonRoomObject>();
        public Dictionary<Vector2, DungeonRoomObject> dictionary_spawnVectors_dungeonRoomObjects = new Dictionary<Vector2, DungeonRoomObject>();
        /// <summary>
        /// Used as a set of decals in the room, with each key mapped to itself.
        /// </summary>
        private Dictionary<Decal, Decal> _decals = new Dictionary<Decal, Decal>();
        public List<Puddle> instantiatedPuddles = new List<Puddle>();
        public List<Gib> instantiatedGibs = new List<Gib>();
        public List<Projectile> instantiatedProjectiles = new List<Projectile>();

        [Header("Block Stuff")]
        [SerializeField]
        private CompositeCollider2D compositeCollider_blocks;
        public CompositeCollider2D CompositeCollider
        {
            get
            {
                return compositeCollider_blocks;
            }
        }

        public Dictionary<Decal, Decal> Decals
        {
            get
            {
                return _decals;
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the same decal is added twice.
        /// </summary>
        public void AddDecal(Decal decal)
        {
            _decals.Add(decal, decal);
        }

        /// <summary>
        /// Removing a decal that is not present does nothing.
        /// </summary>
        public void RemoveDecal(Decal decal)
        {
            _decals.Remove(decal);
        }

        [Header("Object Pools")]
        public List<DungeonRoomBlock> blocks = new List<DungeonRoomBlock>();
        public List<DungeonRoomWall> walls = new List<DungeonRoomWall>();
        public List<GameObject> wallFades = new List<GameObject>();
        /// <summary>
        /// Each "available" list is the idle pool for the list above it. Objects move between the
        /// two and are switched inactive rather than destroyed.
        /// </summary>
        public List<GameObject> availableWallFades = new List<GameObject>();
        public List<GameObject> wallFadeCorners = new List<GameObject>();
        public List<GameObject> availableWallFadeCorners = new List<GameObject>();
        public List<GameObject> outerBlockFades = new List<GameObject>();
        public List<GameObject> availableOuterBlockFades = new List<GameObject>();
        public List<GameObject> outerBlockCornerFades = new List<GameObject>();
        public List<GameObject> availableOuterBlockCornerFades = new List<GameObject>();
        /// <summary>
        /// Skirtings in use. When they are returned, each goes back to its own parentSkin's pool,
        /// which may not be the current skin.
        /// </summary>
        public List<DungeonRoomBlockSkirting> skirtingObjects = new List<DungeonRoomBlockSkirting>();

        [Header("Allow AI?")]
        public bool allowAI;
        /// <summary>
        /// Factor from grid cell to world position. For example, cell (3, -1) maps to world (6,
        /// -2), so each block covers 2 world units.
        /// </summary>
        public const float Scale = 2f;

        [Header("Vectors - Corridors")]
        public bool createRightCorridor;
        public Vector2 rightCorridorSpawnVector;
        public bool createLeftCorridor;
        public Vector2 leftCorridorSpawnVector;

        [Header("Instantiated Objects")]
        public DungeonRoomObject_SpawnPoint spawnPoint;
        [SerializeField]
        DungeonRoomLoadingMode loadingMode;
        /// <summary>
        /// One grid cell when added to a grid vector. When added to a world position it is one
        /// world unit, which is half a scaled block, so it lands on the block's edge.
        /// </summary>
        private const float ObjectOffset = 1f;
        [Header("Assigned @ Runtime")]
        [SerializeField]
        Vector2 runtime_playerCreatureSpawnPosition;
        [Header("Projectile Pools")]
        public Dictionary<ProjectileID, List<Projectile>> dictionary_projectileIDs_projectileLists = new Dictionary<ProjectileID, List<Projectile>>();
        [Header("Assigned @ Runtime")]
        public List<CreatureStruct> networkPlayerCreatureStructsToSpawn = new List<CreatureStruct>();
        [Header("Assigned @ Runtime: Astar Stuff")]
        public Astar.Grid astarGrid;

        /// <summary>
        /// The eight neighbour offsets in clockwise order, starting straight up.
        /// CreateBlockVectorsAndBlocks uses them to ring every wall cell with blocks.
        /// </summary>
        private Vector2[] vectorOffsets = new Vector2[]
        {
            new Vector2(0f, 1f),
            new Vector2(1f, 1f),
            new Vector2(1f, 0f),
            new Vector2(1f, -1f),
            new Vector2(0f, -1f),
            new Vector2(-1f, -1f),
            new Vector2(-1f, 0f),
            new Vector2(-1f, 1f)
        };

        /// <summary>
        /// Rotates worldPosition about the helper's position by tiltedAngle degrees around z. The
        /// helper is first reset to identity, so the carrot is placed in unrotated space. Then the
        /// rotation is applied and the carrot's new world position is read back. For example, with
        /// the helper at the origin, (2, 0) at 90 degrees comes back as (0, 2). Changing the order
        /// would place the carrot relative to the previous tilt.
        /// </summary>
        public Vector2 GetWorldPositionWithTiltApplied(Vector2 worldPosition, float tiltedAngle)
        {
            tiltedRotationHelper.rotation = Quaternion.identity;
            tiltedRotationHelper_carrot.position = worldPosition;
            tiltedRotationHelper.rotation = Quaternion.Euler(0f, 0f, tiltedAngle);
            return tiltedRotationHelper_carrot.position;
        }

        bool LoadingModeIsDefault
        {
            get
            {
                return loadingMode == DungeonRoomLoadingMode.Default;
            }
        }

        /// <summary>
        /// Reads CurrentDungeonRoomStruct without a null check, so a current room struct must exist
        /// when this is called.
        /// </summary>
        public ushort CurrentRoomNumber
        {
            get
            {
                return CurrentDungeonRoomStruct.roomNumber;
            }
        }

        public Vector2 PlayerCreatureSpawnPosition
        {
            get
            {
                return runtime_playerCreatureSpawnPosition;
            }
        }

        /// <summary>
        /// Empties the wall cell set only. Blocks and visuals placed from it stay until their own
        /// return methods run.
        /// </summary>
        public void ClearWallVectors()
        {
            finalWallVectors.Clear();
        }

        public bool IsReady
        {
            get
            {
                return state == DungeonRoomState.Ready;
            }
        }

        /// <summary>
        /// Full teardown. Player creatures are returned as well, and every pooled visual list is
        /// released. BeginLoadingFromDungeonRoomNetID empties the room without the visual returns,
        /// because each Create stage returns its own pool before it rebuilds.
        /// </summary>
        public void HardResetDungeonRoom()
        {
            bool returnPlayerCreatures = true;
            EmptyDungeonRoom(returnPlayerCreatures);
            _ReturnBlocksToPool();
            _ReturnFadesToPool();
            _ReturnCornerFadesToPool();
            _ReturnSkirtingsToPool();
            _ReturnWallDecalsToPool();
            _ReturnWallFadesToPool();
        }

        /// <summary>
        /// The first creature registered for a spawn cell wins. Later calls for the same cell are
        /// ignored and are not added to startingCreatures.
        /// </summary>
        public void AddStartingCreature(Creature creature, Vector2 spawnVector)
        {
            var dictionary = dictionary_spawnVectors_startingCreatures;
            if (dictionary.ContainsKey(spawnVector))
            {
                return;
            }
            startingCreatures.Add(creature);
            dictionary.Add(spawnVector, creature);
        }

        /// <summary>
        /// A stored netID of 0 means there is no current room, and the result is null. Any loading
        /// mode other than Default logs an error and also gives null.
        /// </summary>
        public DungeonRoomStruct CurrentDungeonRoomStruct
        {
            get
            {
                if (LoadingModeIsDefault)
                {
                    var gameStruct = game.currentGameStruct;
                    var roomStructNetID = gameStruct.CurrentDungeonRoomNetID;
                    if (roomStructNetID.ushortValue != 0)
                    {
                        var netIDDatabase = gameStruct.netIDDatabase;
                        return netIDDatabase.GetDungeonRoomStruct(roomStructNetID);
                    }
                    return null;
                }
                Debug.LogError("ERROR: DungeonRoom does not have a case for current loading mode here");
                return null;
            }
        }

        /// <summary>
        /// The composite collider is regenerated after the material changes, so the new material
        /// reaches the rebuilt geometry. EmptyDungeonRoom passes null here.
        /// </summary>
        public void SetPhysicsMaterial(PhysicsMaterial2D newMat)
        {
            compositeCollider_blocks.sharedMaterial = newMat;
            GenerateBlockGeometry();
        }

        /// <summary>
        /// The order of steps matters here. The mode is set first, even if the ID turns out to be
        /// 0. The ID is stored in the game struct before CurrentDungeonRoomStruct is read, because
        /// that property looks it up from there. The room is emptied before the null check, so a
        /// missing struct still leaves an empty room behind.
        /// </summary>
        public void BeginLoadingFromDungeonRoomNetID(NetID roomStructNetID)
        {
            loadingMode = DungeonRoomLoadingMode.Default;
            if (roomStructNetID.ushortValue == 0)
            {
                Debug.LogError("ERROR: BeginLoadingFromDungeonRoomNetID - can't load because roomStructNetID is 0");
                return;
            }
            var gameStruct = game.currentGameStruct;
            gameStruct.CurrentDungeonRoomNetID = roomStructNetID;

            var roomStruct = CurrentDungeonRoomStruct;
            bool returnPlayerCreatures = false;
            EmptyDungeonRoom(returnPlayerCreatures);
            if (roomStruct == null)
            {
                Debug.LogError("ERROR: roomStruct is null!");
                return;
            }
            // The forced cheat skin takes priority over the skin the room struct picks.
            var cheat_skin = game.cheat_forceRoomSkin;
            if (cheat_skin.isEnabled)
            {
                skin = cheat_skin.roomSkin;
            }
            else
            {
                skin = roomStruct.GetSkin(gameStruct);
            }
            // In the demo, rooms numbered 15 and up always use the default skin, whatever was
            // chosen above.
            if (app.isDemo)
            {
                if (roomStruct.RoomNumber >= 15)
                {
                    skin = db.dungeonRoomSkin_default;
                }
            }
            game.creatureTracker.DisableBehaviourIfNeeded();
            // Setting this state and enabling the component hands control to Update, which runs
            // the first loading stage on its next call.
            state = DungeonRoomState.CreatingObjectsUsingLoadedStructs;
            enabled = true;
        }

        /// <summary>
        /// EmptyDungeonRoom loops over instantiatedGibs with foreach and clears the list
        /// afterwards. If a gib's return path calls back here during that loop, removing from the
        /// list being enumerated would throw InvalidOperationException. So removal is skipped while
        /// emptying.
        /// </summary>
        public void RemoveGibFromInstantiatedGibs(Gib gib)
        {
            if (state == DungeonRoomState.Emptying)
            {
                // If state is equal to emptying, assume we already took care of this in the loop.
                return;
            }
            instantiatedGibs.Remove(gib);
        }

        public void EmptyDungeonRoom(bool returnPlayerCreatures)
        {
            // Set first, so that callbacks triggered by the returns below see the Emptying state.
            state = DungeonRoomState.Emptying;
            game.ReturnScriptedSequencesToPool();
            game.speechBubbleCanvas.ReturnSpeechBubblesToPool();
            game.currentGameStruct.netIDDatabase.ReturnBehavioursToPools(returnPlayerCreatures);
            // Unity's object truth test skips creatures that were already destroyed elsewhere.
            foreach (var startingCreature in startingCreatures)
            {
                if (startingCreature)
                {
                    Destroy(startingCreature.gameObject);
                }
            }
            startingCreatures.Clear();
            dictionary_spawnVectors_startingCreatures.Clear();
            foreach (var kvp in _decals)
            {
                kvp.Value.ReturnToGroup();
            }
            _decals.Clear();
            foreach (var roomObject in instantiatedDungeonRoomObjects)
            {
                if (roomObject)
                {
                    // The struct's link to its scene object is cleared before the object is
                    // destroyed, so the struct no longer points at it.
                    roomObject.objectStruct.roomObject = null;
                    Destroy(roomObject.gameObject);
                }
            }
            instantiatedDungeonRoomObjects.Clear();
            foreach (var gib in instantiatedGibs)
            {
                gib.ReturnGibToContainer();
            }
            instantiatedGibs.Clear();
            // The loop removes nothing itself, so it ends only if ReturnToPool takes the
            // projectile out of instantiatedProjectiles. Taking the last index keeps each removal
            // at the end of the list.
            while (instantiatedProjectiles.Count > 0)
            {
                var index = instantiatedProjectiles.Count - 1;
                Projectile projectile;
                projectile = instantiatedProjectiles[index];
                projectile.ReturnToPool();
            }
            if (spawnPoint)
            {
                Destroy(spawnPoint.gameObject);
                spawnPoint = null;
            }
            // Undoes any tilt applied to the room transform.
            transform.localRotation = Quaternion.identity;
            // This also regenerates the block collider geometry through SetPhysicsMaterial.
            SetPhysicsMaterial(null);
            game.importantGibPoller.OnRoomEmptied();
        }

        /// <summary>
        /// Each block returns itself to its pool. The geometry is then regenerated so the composite
        /// collider drops the removed shapes.
        /// </summary>
        void _ReturnBlocksToPool()
        {
            foreach (DungeonRoomBlock block in blocks)
            {
                block.ReturnDungeonRoomBlockToPool();
            }
            blocks.Clear();
            GenerateBlockGeometry();
        }

        /// <summary>
        /// The composite collider has to be regenerated whenever blocks are added or removed.
        /// SyncTransforms pushes pending transform changes to the physics world immediately, so
        /// physics queries made later in the same frame see the new layout.
        /// </summary>
        private void GenerateBlockGeometry()
        {
            compositeCollider_blocks.GenerateGeometry();
            Physics2D.SyncTransforms();
        }

        /// <summary>
        /// Rebuilds the wall set from the room struct and the instantiated objects, then places a
        /// block on every free cell among the eight neighbours of each wall cell. For example, a
        /// lone wall cell (0, 0) gets eight blocks on the ring from (-1, -1) to (1, 1), at world
        /// positions from -2 to 2. Room objects must already exist, because they add wall cells,
        /// which is why the CreatingObjectsUsingLoadedStructs stage runs first.
        /// </summary>
        public void CreateBlockVectorsAndBlocks()
        {
            blockVectors.Clear();
            _ReturnBlocksToPool();
            finalWallVectors.Clear();
            // Values in the struct's wallVectors must be distinct here, since Add throws on a
            // repeat. Cells supplied by objects below are checked before they are added.
            foreach (var kvp in CurrentDungeonRoomStruct.wallVectors)
            {
                Vector2 vector = kvp.Value;
                finalWallVectors.Add(vector, vector);
            }
            foreach (var instantiatedObject in instantiatedDungeonRoomObjects)
            {
                // Objects flagged this way turn their own spawn cell into a wall cell, so no block
                // is placed on it.
                if (instantiatedObject.addToFinalWallVectors)
                {
                    var spawnVector = instantiatedObject.spawnVector;
                    if (!finalWallVectors.ContainsKey(spawnVector))
                    {
                        finalWallVectors.Add(spawnVector, spawnVector);
                    }
                }
                var extraWallVectors = instantiatedObject.ExtraWallVectors;
                if (extraWallVectors != null)
                {
                    foreach (var kvp in extraWallVectors)
                    {
                        if (!finalWallVectors.ContainsKey(kvp))
                        {
                            finalWallVectors.Add(kvp, kvp);
                        }
                    }
                }
            }
            // The wall set is complete before this pass starts, so no block can land on any wall
            // cell, including cells added by later objects.
            foreach (var kvp2 in finalWallVectors)
            {
                Vector2 spawnVector = kvp2.Value;
                foreach (var offset in vectorOffsets)
                {
                    var possibleVector = spawnVector.Plus(offset.x, offset.y);
                    CreateBlockAtVectorIfNeeded(possibleVector);
                }
            }
            GenerateBlockGeometry();
        }

        /// <summary>
        /// Reuses the most recently pooled fade by taking it from the end of the list, moving it,
        /// rotating it and activating it. It instantiates a new one under outerBlockFadeContainer
        /// only when the pool is empty.
        /// </summary>
        void CreateOuterBlockFade_Basic(Vector2 worldPosition, float zAngle)
        {
            GameObject blockFade;
            var rot = Quaternion.Euler(0f, 0f, zAngle);
            var index = availableOuterBlockFades.Count;
            if (index > 0)
            {
                var fadeIndex = index - 1;
                blockFade = availableOuterBlockFades[fadeIndex];
                var fadeTransform = blockFade.transform;
                fadeTransform.position = worldPosition;
                fadeTransform.localRotation = rot;
                blockFade.SetActive(true);
                availableOuterBlockFades.RemoveAt(fadeIndex);
            }
            else
            {
                blockFade = Instantiate(game.outerBlockFadePrefab, worldPosition, rot, outerBlockFadeContainer);
            }
            outerBlockFades.Add(blockFade);
        }

        /// <summary>
        /// Deactivates every outer fade in use and moves it into the idle pool.
        /// </summary>
        void _ReturnFadesToPool()
        {
            foreach (var fade in outerBlockFades)
            {
                availableOuterBlockFades.Add(fade);
                fade.SetActive(false);
            }
            outerBlockFades.Clear();
        }

        /// <summary>
        /// For each block side whose neighbouring cell is neither a block nor a wall, places a fade
        /// on that edge. The angle is 0 for up, 270 for right, 180 for down and 90 for left. For
        /// example, a block at cell (2, 3) sits at world (4, 6). If cell (2, 4) is free, a fade
        /// goes to (4, 7) at angle 0.
        /// </summary>
        void CreateOuterBlockFades_BasicFades()
        {
            _ReturnFadesToPool();
            // Half of a 2-unit block, so the fade sits on the block's edge.
            float translate = 1f;
            foreach (var kvp in blockVectors)
            {
                var doubled = kvp.Value;
                Vector2 myWorldPosition = doubled * Scale;
                var possibleVector = new Vector2();
                possibleVector = doubled.PlusY(ObjectOffset);
                if (!blockVectors.ContainsKey(possibleVector))
                {
                    if (!finalWallVectors.ContainsKey(possibleVector))
                    {
                        CreateOuterBlockFade_Basic(myWorldPosition.Plus(0f, translate), 0f);
                    }
                }

                possibleVector = doubled.PlusX(ObjectOffset);
                if (!blockVectors.ContainsKey(possibleVector))
                {
                    if (!finalWallVectors.ContainsKey(possibleVector))
                    {
                        CreateOuterBlockFade_Basic(myWorldPosition.Plus(translate, 0f), 270f);
                    }
                }

                possibleVector = doubled.PlusY(-ObjectOffset);
                if (!blockVectors.ContainsKey(possibleVector))
                {
                    if (!finalWallVectors.ContainsKey(possibleVector))
                    {
                        CreateOuterBlockFade_Basic(myWorldPosition.Plus(0f, -translate), 180f);
                    }
                }

                possibleVector = doubled.PlusX(-ObjectOffset);
                if (!blockVectors.ContainsKey(possibleVector))
                {
                    if (!finalWallVectors.ContainsKey(possibleVector))
                    {
                        CreateOuterBlockFade_Basic(myWorldPosition.Plus(-translate, 0f), 90f);
                    }
                }
            }
        }

        /// <summary>
        /// Works the same way as CreateOuterBlockFade_Basic, but with the corner prefab and the
        /// corner pools.
        /// </summary>
        void CreateOuterBlockFade_Corner(Vector2 worldPosition, float zAngle)
        {
            GameObject fade;
            var rot = Quaternion.Euler(0f, 0f, zAngle);
            var index = availableOuterBlockCornerFades.Count;
            if (index > 0)
            {
                var fadeIndex = index - 1;
                fade = availableOuterBlockCornerFades[fadeIndex];
                var fadeTransform = fade.transform;
                fadeTransform.position = worldPosition;
                fadeTransform.localRotation = rot;
                fade.SetActive(true);
                availableOuterBlockCornerFades.RemoveAt(fadeIndex);
            }
            else
            {
                fade = Instantiate(game.outerBlockFadeCornerPrefab, worldPosition, rot, outerBlockFadeContainer);
            }
            outerBlockCornerFades.Add(fade);
        }

        /// <summary>
        /// Pops from the end until the list is empty, moving each fade into the idle pool and
        /// deactivating it.
        /// </summary>
        void _ReturnCornerFadesToPool()
        {
            while (outerBlockCornerFades.Count > 0)
            {
                var index = outerBlockCornerFades.Count - 1;
                var fade = outerBlockCornerFades[index];
                outerBlockCornerFades.RemoveAt(index);
                availableOuterBlockCornerFades.Add(fade);
                fade.SetActive(false);
            }
        }

        /// <summary>
        /// Places a corner fade where a block's diagonal cell is free (neither a block nor a wall)
        /// and both cells beside that diagonal are blocks, which marks an inside corner. For
        /// example, with blocks at (0, 0), (0, 1) and (1, 0) and cell (1, 1) free, the first check
        /// places a fade at world (1, 1) with angle 90.
        /// </summary>
        void CreateOuterBlockFades_CornerFades()
        {
            _ReturnCornerFadesToPool();
            foreach (var kvp in blockVectors)
            {
                var possibleVector = kvp.Value;
                var worldPosition = possibleVector * Scale;
                var a = possibleVector.Plus(ObjectOffset, ObjectOffset);
                var b = possibleVector.Plus(0f, ObjectOffset);
                var c = possibleVector.Plus(ObjectOffset, 0f);
                if (!blockVectors.ContainsKey(a))
                {
                    if (!finalWallVectors.ContainsKey(a))
                    {
                        if (blockVectors.ContainsKey(b))
                        {
                            if (blockVectors.ContainsKey(c))
                            {
                                CreateOuterBlockFade_Corner(worldPosition.Plus(ObjectOffset, ObjectOffset), 90f);
                            }
                        }
                    }
                }

                a = possibleVector.Plus(ObjectOffset, -ObjectOffset);
                b = possibleVector.Plus(ObjectOffset, 0f);
                c = possibleVector.Plus(0f, -ObjectOffset);
                if (!blockVectors.ContainsKey(a))
                {
                    if (!finalWallVectors.ContainsKey(a))
                    {
                        if (blockVectors.ContainsKey(b))
                        {
                            if (blockVectors.ContainsKey(c))
                            {
                                CreateOuterBlockFade_Corner(worldPosition.Plus(ObjectOffset, -ObjectOffset), 0f);
                            }
                        }
                    }
                }
                a = possibleVector.Plus(-ObjectOffset, -ObjectOffset);
                b = possibleVector.Plus(-ObjectOffset, 0f);
                c = possibleVector.Plus(0f, -ObjectOffset);
                if (!blockVectors.ContainsKey(a))
                {
                    if (!finalWallVectors.ContainsKey(a))
                    {
                        if (blockVectors.ContainsKey(b))
                        {
                            if (blockVectors.ContainsKey(c))
                            {
                                CreateOuterBlockFade_Corner(worldPosition.Plus(-ObjectOffset, -ObjectOffset), 270f);
                            }
                        }
                    }
                }
                a = possibleVector.Plus(-ObjectOffset, ObjectOffset);
                b = possibleVector.Plus(-ObjectOffset, 0f);
                c = possibleVector.Plus(0f, ObjectOffset);
                if (!blockVectors.ContainsKey(a))
                {
                    if (!finalWallVectors.ContainsKey(a))
                    {
                        if (blockVectors.ContainsKey(b))
                        {
                            if (blockVectors.ContainsKey(c))
                            {
                                CreateOuterBlockFade_Corner(worldPosition.Plus(-ObjectOffset, ObjectOffset), 180f);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the straight edge pass, then the corner pass. Each one returns its own pool first,
        /// so calling this again does not duplicate fades.
        /// </summary>
        public void CreateOuterBlockFades()
        {
            CreateOuterBlockFades_BasicFades();
            CreateOuterBlockFades_CornerFades();
        }

        /// <summary>
        /// Draws from the current skin's idle skirtings, taking from the end of the list, or else
        /// instantiates the skin's prefab under skirtingContainer.
        /// </summary>
        void CreateSkirtingObject(Vector2 worldPosition, float zAngle)
        {
            DungeonRoomBlockSkirting skirting;
            var rot = Quaternion.Euler(0f, 0f, zAngle);
            var availableSkirtings = skin.availableSkirtings;
            var count = availableSkirtings.Count;
            if (count > 0)
            {
                var index = count - 1;
                skirting = availableSkirtings[index];
                var skinTransform = skirting.transform;
                skinTransform.localRotation = rot;
                skinTransform.position = worldPosition;
                skirting.gameObject.SetActive(true);
                availableSkirtings.RemoveAt(index);
            }
            else
            {
                skirting = Instantiate(skin.skirtingPrefab, worldPosition, rot, skirtingContainer);
            }
            skirtingObjects.Add(skirting);
        }

        /// <summary>
        /// Each skirting goes back to the skin that owns it, so the pool stays correct after the
        /// skin has changed.
        /// </summary>
        void _ReturnSkirtingsToPool()
        {
            foreach (var skirtingObject in skirtingObjects)
            {
                skirtingObject.parentSkin.availableSkirtings.Add(skirtingObject);
                skirtingObject.gameObject.SetActive(false);
            }
            skirtingObjects.Clear();
        }

        /// <summary>
        /// Places a skirting on the top edge of every block that has a wall cell directly above it.
        /// For example, a block at cell (1, 2) with a wall at (1, 3) gets a skirting at world (2,
        /// 5), with no rotation.
        /// </summary>
        public void CreateSkirtings()
        {
            _ReturnSkirtingsToPool();
            foreach (var kvp in blockVectors)
            {
                var spawnVector = kvp.Value;
                var possibleVector = spawnVector.Plus(0f, ObjectOffset);
                if (finalWallVectors.ContainsKey(possibleVector))
                {
                    var worldPosition = new Vector2(spawnVector.x * Scale, spawnVector.y * Scale);
                    worldPosition = worldPosition.Plus(0f, ObjectOffset);
                    CreateSkirtingObject(worldPosition, 0f);
                }
            }
        }

        /// <summary>
        /// Does nothing for a cell that is already a block or a wall. Otherwise it records the
        /// cell, reuses or instantiates a block there, and sizes its collider. If the cell below is
        /// still free at that moment, the collider is 2.5 tall with its offset at -0.25. That spans
        /// from -1.5 to 1, so it reaches 0.5 below the block's 2-unit body. Otherwise the collider
        /// is a plain 2-by-2 square. The check runs only when the block is placed, so its result
        /// depends on the order in which blocks are created.
        /// </summary>
        void CreateBlockAtVectorIfNeeded(Vector2 possibleVector)
        {
            if (!OkayToAddBlockVector(possibleVector))
            {
                return;
            }
            blockVectors.Add(possibleVector, possibleVector);
            Vector2 spawnPosition = new Vector2(possibleVector.x * Scale, possibleVector.y * Scale);
            DungeonRoomBlock dungeonRoomBlock;
            var availableBlocks = skin.availableBlocks;
            int count = availableBlocks.Count;
            if (count > 0)
            {
                var index = count - 1;
                dungeonRoomBlock = availableBlocks[index];
                availableBlocks.RemoveAt(index);
                dungeonRoomBlock.transform.position = spawnPosition;
                dungeonRoomBlock.gameObject.SetActive(true);
            }
            else
            {
                dungeonRoomBlock = Instantiate(skin.blockPrefab, spawnPosition, Quaternion.identity, blockContainer);
            }
            // Stores the grid cell on the block, not the scaled world position.
            dungeonRoomBlock.spawnPosition = possibleVector;
            blocks.Add(dungeonRoomBlock);
            var possibleVectorDown = possibleVector.PlusY(-ObjectOffset);
            float finalAmountToUse;
            if (OkayToAddBlockVector(possibleVectorDown))
            {
                finalAmountToUse = 2.5f;
            }
            else
            {
                finalAmountToUse = 2f;
            }
            var dungeonRoomBlockCollider = dungeonRoomBlock.thisCollider;
            var prevSize = dungeonRoomBlockCollider.size;
            // Size and offset are written together only when the height changes. A reused block
            // that already has the wanted height keeps its existing offset.
            if (prevSize.y != finalAmountToUse)
            {
                dungeonRoomBlockCollider.size = new Vector2(2f, finalAmountToUse);
                if (finalAmountToUse == 2f)
                {
                    dungeonRoomBlockCollider.offset = Vector2.zero;
                }
                else
                {
                    dungeonRoomBlockCollider.offset = new Vector2(0f, -0.25f);
                }
            }
        }

        /// <summary>
        /// A cell is free only when it is in neither the block set nor the wall set.
        /// </summary>
        bool OkayToAddBlockVector(Vector2 possibleVector)
        {
            return !blockVectors.ContainsKey(possibleVector) && !finalWallVectors.ContainsKey(possibleVector);
        }

        /// <summary>
        /// Pops from the end of the list, giving each wall back through ReturnToPool and then
        /// deactivating it.
        /// </summary>
        void _ReturnWallDecalsToPool()
        {
            while (walls.Count > 0)
            {
                var index = walls.Count - 1;
                DungeonRoomWall wall;
                wall = walls[index];
                walls.RemoveAt(index);
                wall.ReturnToPool();
                wall.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Places one wall object per wall cell at the cell times Scale. Pooled walls are reused
        /// from the end of the skin's list before any new ones are instantiated.
        /// </summary>
        public void CreateWallDecals()
        {
            _ReturnWallDecalsToPool();
            foreach (var kvp in finalWallVectors)
            {
                var wallVector = kvp.Value;
                var worldPosition = new Vector2(wallVector.x * Scale, wallVector.y * Scale);

                DungeonRoomWall wall;
                var availableWalls = skin.availableWalls;
                var count = availableWalls.Count;
                if (count > 0)
                {
                    var index = count - 1;
                    wall = availableWalls[index];
                    wall.transform.position = worldPosition;
                    wall.gameObject.SetActive(true);
                    availableWalls.RemoveAt(index);
                }
                else
                {
                    wall = Instantiate(skin.wallPrefab, worldPosition, Quaternion.identity, wallContainer);
                }
                walls.Add(wall);
            }
        }

        /// <summary>
        /// Runs one loading stage per call and then sets the next stage. Most stages advance
        /// unconditionally. CreatingAstarGrid and PlacingPlayerCreatures can stay put and retry on
        /// a later call. Ready turns the component off, which stops these calls.
        /// </summary>
        void Update()
        {
            switch (state)
            {
                default:
                    break;
                case DungeonRoomState.CreatingObjectsUsingLoadedStructs:
                    // Only object structs whose parent is the current room are instantiated. The
                    // false argument keeps each object's editor container disabled.
                    foreach (var kvp in game.currentGameStruct.netIDDatabase.dungeonRoomObjectStructs)
                    {
                        var objectStruct = kvp.Value;
                        if (objectStruct.parentDungeonRoomNetID == CurrentDungeonRoomStruct.netID)
                        {
                            InstantiateDungeonRoomObjectFromStruct(objectStruct, false);
                        }
                    }
                    state = DungeonRoomState.CreatingBlocks;
                    break;
                case DungeonRoomState.CreatingBlocks:
                    CreateBlockVectorsAndBlocks();
                    state = DungeonRoomState.CreatingWallDecals;
                    break;
                case DungeonRoomState.CreatingWallDecals:
                    CreateWallDecals();
                    state = DungeonRoomState.CreatingFades;
                    break;
                case DungeonRoomState.CreatingFades:
                    CreateWallFades();
                    state = DungeonRoomState.CreatingOuterBlockFades;
                    break;
                case DungeonRoomState.CreatingOuterBlockFades:
                    CreateOuterBlockFades();
                    state = DungeonRoomState.CreatingSkirting;
                    break;
                case DungeonRoomState.CreatingSkirting:
                    CreateSkirtings();
                    state = DungeonRoomState.ApplyingRoomModifiers;
                    break;
                case DungeonRoomState.ApplyingRoomModifiers:
                    var roomStruct = CurrentDungeonRoomStruct;
                    foreach (var roomModifier in roomStruct.RoomModifiers_ReadOnly)
                    {
                        roomModifier.ApplyChangesToDungeonRoom(roomStruct);
                    }
                    // Creature, decal, gib and projectile creation only happens in Default mode.
                    // Any other mode jumps straight to Ready.
                    state = LoadingModeIsDefault ? DungeonRoomState.CreatingCreatures : DungeonRoomState.Ready;
                    break;
                case DungeonRoomState.CreatingCreatures:
                    var gameStruct = game.currentGameStruct;
                    var creationSeedFactory = gameStruct.seedFactory_roomCreation;
                    var netIDDatabase = gameStruct.netIDDatabase;
                    var roomNumber = CurrentRoomNumber;
                    var currentDungeonRoomNetID = gameStruct.CurrentDungeonRoomNetID;
                    foreach (var kvp in netIDDatabase.creatureStructs)
                    {
                        var creatureStruct = kvp.Value;
                        // Skips structs that already have a live creature, such as player
                        // creatures kept through EmptyDungeonRoom.
                        if (!creatureStruct.creature)
                        {
                            var parentNetID = creatureStruct.parentDungeonRoomNetID;
                            if (parentNetID == currentDungeonRoomNetID)
                            {
                                // In room 0, a default-style kitten is skipped while its shelf
                                // entry is Hidden. In every other room, a creature is skipped once
                                // the players have received the blessing it grants.
                                if (roomNumber == 0)
                                {
                                    var prefab = creatureStruct.creatureBodyPrefab;
                                    if (prefab.IsKitten)
                                    {
                                        var style = creatureStruct.kittenStyle;
                                        if (style == KittenStyle.Default)
                                        {
                                            var tagID = creatureStruct.tagID;
                                            var shelfStruct = gameStruct.GetKittenShelfStruct(tagID);
                                            var shelfState = shelfStruct.shelfState;
                                            if (shelfState == KittenShelfState.Hidden)
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    var blessingID = creatureStruct.blessingIDToGrant;
                                    if (gameStruct.PlayersHaveReceivedBlessing(blessingID))
                                    {
                                        continue;
                                    }
                                }
                                // In the demo, the creature tagged LadyTallowmere is withheld from
                                // room 0 once room 15 has been reached. In rooms 15 and up she is
                                // withheld once the departure world event has happened.
                                if (app.isDemo)
                                {
                                    var tagID = creatureStruct.tagID;
                                    if (tagID == TagID.LadyTallowmere)
                                    {
                                        if (roomNumber == 0)
                                        {
                                            if (gameStruct.HighestRoomNumberReached >= 15)
                                            {
                                                continue;
                                            }
                                        }
                                        else if (roomNumber >= 15)
                                        {
                                            var worldEventStruct = gameStruct.GetWorldEvent(WorldEventID.DemoEnd_LadyTHasDeparted);
                                            if (worldEventStruct.hasHappened)
                                            {
                                                continue;
                                            }
                                        }
                                    }
                                }
                                Creature.InstantiateCreature(creatureStruct, creationSeedFactory, allowAI);
                            }
                        }
                    }
                    state = DungeonRoomState.CreatingDecals;
                    break;
                case DungeonRoomState.CreatingDecals:
                    netIDDatabase = game.currentGameStruct.netIDDatabase;
                    // Each decal is recreated from its stored id, position, rotation and x scale.
                    // Decals that belong to a room object are parented to that object's child
                    // part, which works because objects were created in the first stage.
                    foreach (var kvp in CurrentDungeonRoomStruct.DecalStructs)
                    {
                        var decalStruct = kvp.Value;
                        var decalGroup = db.GetDecalPrefabByID(decalStruct.id);
                        var newDecal = decalGroup.decalGroup.CreateDecal(decalGroup, decalStruct.position, decalStruct.zRotation, decalStruct.xScale);
                        var parentNetID = decalStruct.parentDungeonRoomObjectNetID;
                        if (parentNetID.ushortValue != 0)
                        {
                            var objectStruct = netIDDatabase.GetDungeonRoomObjectStruct(parentNetID);
                            var parentObject = objectStruct.roomObject;
                            newDecal.parentDungeonRoomObject = parentObject;
                            newDecal.transform.parent = parentObject.childPart.transform;
                        }
                    }
                    state = DungeonRoomState.CreatingGibs;
                    break;
                case DungeonRoomState.CreatingGibs:
                    // Loads the gib structs stored for this room.
                    foreach (var gibStruct in game.currentGameStruct.netIDDatabase.GetGibStructsForDungeonRoom(CurrentDungeonRoomStruct.netID))
                    {
                        var dungeonRoomGib = db.GetGibPrefabByID(gibStruct.id);
                        // The prefab's own transform is moved to the stored position for the
                        // creation call and then restored to its original local position. This
                        // places the new gib without leaving the prefab changed.
                        var dungeonRoomGibTransform = dungeonRoomGib.transform;
                        var localPosition = dungeonRoomGibTransform.localPosition;
                        dungeonRoomGibTransform.position = gibStruct.position;
                        var instantiatedGib = dungeonRoomGib.container.CreateGibFromPrefab(dungeonRoomGib);
                        dungeonRoomGibTransform.localPosition = localPosition;
                        gibStruct.ApplyValuesToGib(instantiatedGib);
                        // Stored values are applied before the gib is resumed.
                        instantiatedGib.OnGibResume();
                    }
                    state = DungeonRoomState.CreatingProjectiles;
                    break;
                case DungeonRoomState.CreatingProjectiles:
                    // Projectiles are rebuilt without a source weapon. Any creation that returns
                    // null is skipped.
                    foreach (var projectileStruct in game.currentGameStruct.netIDDatabase.GetProjectileStructsForDungeonRoom(CurrentDungeonRoomStruct.netID))
                    {
                        Weapon weapon = null;
                        var instantiatedProjectile = Projectile.CreateProjectile(projectileStruct, weapon);
                        if (instantiatedProjectile)
                        {
                            projectileStruct.ApplyValuesToProjectile(instantiatedProjectile);
                        }
                    }
                    state = DungeonRoomState.CreatingAstarGrid;
                    break;
                case DungeonRoomState.CreatingAstarGrid:
                    // A new grid is built only when there is no grid yet or the old one has no
                    // jobs running. Otherwise this stage waits and checks again on the next call.
                    if (astarGrid == null || astarGrid.JobsInProgress == 0)
                    {
                        astarGrid = new Astar.Grid(finalWallVectors);
                        state = DungeonRoomState.PlacingPlayerCreatures;
                    }
                    break;
                case DungeonRoomState.PlacingPlayerCreatures:
                    if (!spawnPoint)
                    {
                        Debug.LogError("ERROR: spawnPoint is null!");
                        return;
                    }
                    // Players spawn 1 world unit below the spawn point.
                    runtime_playerCreatureSpawnPosition = spawnPoint.transform.position.Plus(0f, -1f);
                    netIDDatabase = game.currentGameStruct.netIDDatabase;
                    var humanPlayerStructs = netIDDatabase.playerStructs;
                    var humanPlayers = game._humanPlayers_internal;
                    var gameIsOffline = device.IsOffline;
                    // Offline, player structs are handed to the human player slots in the
                    // dictionary's enumeration order. This needs at least as many slots as
                    // structs, since indexing past the end throws. Slots with a creature are then
                    // enabled and synced from their structs.
                    if (gameIsOffline)
                    {
                        var i = 0;
                        foreach (var kvp in humanPlayerStructs)
                        {
                            var humanPlayerStruct = kvp.Value;
                            humanPlayers[i].playerStruct = humanPlayerStruct;
                            i++;
                        }
                        foreach (var human in humanPlayers)
                        {
                            var humanCreature = human.creature;
                            if (humanCreature)
                            {
                                human.SetPlayerEnabled(true);
                                human.playerStruct.CreatureStruct.ApplyValuesToCreature(humanCreature);
                            }
                        }
                    }
                    else
                    {
                        // Online, only the first human player slot is enabled here.
                        humanPlayers[0].SetPlayerEnabled(true);
                    }
                    game.AssignPlayerHUDs();
                    foreach (var kvp in humanPlayerStructs)
                    {
                        var playerAccountStruct = kvp.Value;
                        var creatureStruct = playerAccountStruct.CreatureStruct;
                        // A netID above 0 means the creature should warp to that room object. The
                        // object must belong to the same room as the creature.
                        var spawnPointNetID = creatureStruct.RoomObjectNetIDToWarpToUponLoad;
                        if (spawnPointNetID.ushortValue > 0)
                        {
                            var spawnPointStruct = netIDDatabase.GetDungeonRoomObjectStruct(spawnPointNetID);
                            if (spawnPointStruct == null)
                            {
                                Debug.LogError("ERROR: spawnPointStruct is null for spawnPointNetID " + spawnPointNetID);
                                // Returning here leaves the state unchanged, so this whole stage
                                // runs again on the next call.
                                return;
                            }
                            if (spawnPointStruct.parentDungeonRoomNetID != creatureStruct.parentDungeonRoomNetID)
                            {
                                Debug.LogError("ERROR: spawnPointStruct.parentDungeonRoomNetID (" + spawnPointStruct.parentDungeonRoomNetID + ") != creatureStruct.parentDungeonRoomNetID (" + creatureStruct.parentDungeonRoomNetID + ")");
                                return;
                            }
                            var wait = true;
                            var position = spawnPointStruct.roomObject.WorldPositionForPlayerSpawning;
                            creatureStruct.SetCurrentBodyWorldPosition(position, wait);
                        }
                        // Runs for every player struct, whether or not it warped.
                        creatureStruct.ApplyValuesToCreature(creatureStruct.creature);
                        var player = playerAccountStruct.player;
                        if (player)
                        {
                            player.ApplyCreatureLabelColors();
                        }
                    }
                    state = DungeonRoomState.LinkingObjectsWithStructs;
                    break;
                case DungeonRoomState.LinkingObjectsWithStructs:
                    // Now that creatures exist, each soul gib with a target netID above 0 is
                    // linked to that creature's live object. Targets whose struct is not found are
                    // left unset.
                    foreach (var gib in instantiatedGibs)
                    {
                        if (gib is Gib_Soul)
                        {
                            var soulGib = (Gib_Soul)gib;
                            var soulStruct = soulGib.soulStruct;
                            var targetCreatureNetID = soulStruct.targetCreatureNetID;
                            if (targetCreatureNetID.ushortValue > 0)
                            {
                                var creatureStruct = soulStruct.parentNetIDDatabase.GetCreatureStruct(targetCreatureNetID);
                                if (creatureStruct != null)
                                {
                                    soulStruct.targetCreature = creatureStruct.creature;
                                }
                            }
                        }
                    }
                    // Runs after creation and placement, once every object exists.
                    foreach (var roomObject in instantiatedDungeonRoomObjects)
                    {
                        roomObject.FaceEastIfNeeded();
                    }
                    state = DungeonRoomState.RecalculatingAlterants;
                    break;
                case DungeonRoomState.RecalculatingAlterants:
                    gameStruct = game.currentGameStruct;
                    netIDDatabase = gameStruct.netIDDatabase;
                    var currentDungeonRoomStructNetID = gameStruct.CurrentDungeonRoomNetID;
                    // Queues alterant rebuilds for every creature struct and trap struct in this
                    // room before the room is declared ready.
                    foreach (var creatureStruct in netIDDatabase.GetCreatureStructsForDungeonRoom(currentDungeonRoomStructNetID))
                    {
                        creatureStruct.QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);
                    }
                    foreach (var trapStruct in netIDDatabase.GetTrapStructsForDungeonRoom(currentDungeonRoomStructNetID))
                    {
                        trapStruct.QueueAlterantsForRebuilding();
                    }
                    // Cleared once the room finishes loading.
                    game.playerHasChosenToStartGame = false;
                    state = DungeonRoomState.Ready;
                    break;
                case DungeonRoomState.Ready:
                    var waitingForPlayersToLoadDungeonRoom = db.gameState_waitingForPlayersToLoadDungeonRoom;
                    // Removes the waiting-for-players state only if it is on the stack. The
                    // creating-room state is removed every time.
                    if (waitingForPlayersToLoadDungeonRoom.IsOnStack)
                    {
                        waitingForPlayersToLoadDungeonRoom.RemoveFromStack();
                    }
                    if (LoadingModeIsDefault)
                    {
                        game.SetAndWarpCameraToPlayer1CreatureOrCouchCoopCameraTarget(true);
                    }
                    var creatingDungeonRoom = db.gameState_creatingDungeonRoom;
                    creatingDungeonRoom.RemoveFromStack();
                    if (LoadingModeIsDefault)
                    {
                        db.gameState_rompingThroughDungeon.AddToStack();
                    }
                    if (game.option_showSootParticles.IsEnabled)
                    {
                        sootEmitter.enabled = true;
                    }
                    game.creatureTracker.ResetAndEnable();
                    game.importantGibPoller.OnRoomRevealed();
                    // Stops Update until the next BeginLoadingFromDungeonRoomNetID turns it back
                    // on.
                    enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Instantiates the object for one struct under this room's transform, at the spawn cell
        /// times 2, which matches Scale. The room link, the editor container choice and
        /// OnInstantiated all come before the struct's values are applied.
        /// OnInstantiatedAfterReceivingStructValues runs after them, and the object is activated
        /// last. The object is listed in instantiatedDungeonRoomObjects, so EmptyDungeonRoom
        /// destroys it and CreateBlockVectorsAndBlocks reads its wall cells.
        /// </summary>
        public void InstantiateDungeonRoomObjectFromStruct(DungeonRoomObjectStruct objectStruct, bool enableEditorContainer)
        {
            var prefab = db.GetDungeonRoomObjectPrefab(objectStruct.id);
            prefab.SetInactiveIfNeeded();
            var spawnVector = objectStruct.spawnVector;
            var spawnPosition = new Vector2(spawnVector.x * 2f, spawnVector.y * 2f);
            var myTransform = this.transform;
            var defaultQuaternion = Quaternion.identity;
            var instantiatedObject = Instantiate(prefab, spawnPosition, defaultQuaternion, myTransform);
            instantiatedDungeonRoomObjects.Add(instantiatedObject);
            instantiatedObject.room = this;
            if (enableEditorContainer)
            {
                instantiatedObject.EnableEditorContainer();
            }
            else
            {
                instantiatedObject.DisableEditorContainer();
            }
            instantiatedObject.OnInstantiated(this);
            objectStruct.ApplyValuesToDungeonRoomObject(instantiatedObject);
            instantiatedObject.OnInstantiatedAfterReceivingStructValues();
            instantiatedObject.SetActiveIfNeeded();
        }

        /// <summary>
        /// Takes a corner from the end of the idle pool, or else instantiates one under
        /// wallFadeContainer. It is activated only if needed and then tracked in wallFadeCorners.
        /// </summary>
        void CreateWallFadeCorner(Vector2 worldPosition, float zAngle)
        {
            GameObject fade;
            var rot = Quaternion.Euler(0f, 0f, zAngle);
            if (availableWallFadeCorners.Count > 0)
            {
                var index = availableWallFadeCorners.Count - 1;
                fade = availableWallFadeCorners[index];
                var fadeTransform = fade.transform;
                fadeTransform.position = worldPosition;
                fadeTransform.localRotation = rot;
                availableWallFadeCorners.RemoveAt(index);
            }
            else
            {
                fade = Instantiate(game.dungeonBlockFadeCornerPrefab, worldPosition, rot, wallFadeContainer);
            }
            fade.SetActiveIfNeeded();
            wallFadeCorners.Add(fade);
        }

        /// <summary>
        /// Returns both kinds of wall fade to their pools and then scans every block. Each side
        /// facing a wall cell gets an edge fade: up at 180, left at 270, down at 0 and right at 90.
        /// Each diagonal where the diagonal cell and both cells beside it are walls gets a corner
        /// fade. For example, a block at (0, 0) with a wall at (0, 1) gets an edge fade at world
        /// (0, 1) with angle 180.
        /// </summary>
        public void CreateWallFades()
        {
            //Return objects to the available pool
            _ReturnWallFadesToPool();
            // Corner fades are returned here rather than in a separate helper.
            foreach (var fade in wallFadeCorners)
            {
                availableWallFadeCorners.Add(fade);
                fade.SetActive(false);
            }
            wallFadeCorners.Clear();
            foreach (var kvp in blockVectors)
            {
                var source = kvp.Value;
                Vector2 worldPosition = source * Scale;

                var temp = source.PlusY(ObjectOffset);
                if (finalWallVectors.ContainsKey(temp))
                {
                    CreateWallFade(worldPosition.Plus(0f, ObjectOffset), 180f);
                }

                temp = source.Plus(ObjectOffset, ObjectOffset);
                var a = source.PlusY(ObjectOffset);
                var b = source.PlusX(ObjectOffset);
                if (finalWallVectors.ContainsKey(temp))
                {
                    if (finalWallVectors.ContainsKey(a))
                    {
                        if (finalWallVectors.ContainsKey(b))
                        {
                            CreateWallFadeCorner(worldPosition.Plus(ObjectOffset, ObjectOffset), 270f);
                        }
                    }
                }

                temp = source.PlusX(-ObjectOffset);
                if (finalWallVectors.ContainsKey(temp))
                {
                    CreateWallFade(worldPosition.Plus(-ObjectOffset, 0f), 270f);
                }

                temp = source.Plus(ObjectOffset, -ObjectOffset);
                a = source.PlusX(ObjectOffset);
                b = source.PlusY(-ObjectOffset);
                if (finalWallVectors.ContainsKey(temp))
                {
                    if (finalWallVectors.ContainsKey(a))
                    {
                        if (finalWallVectors.ContainsKey(b))
                        {
                            CreateWallFadeCorner(worldPosition.Plus(ObjectOffset, -ObjectOffset), 180f);
                        }
                    }
                }

                temp = source.PlusY(-ObjectOffset);
                if (finalWallVectors.ContainsKey(temp))
                {
                    CreateWallFade(worldPosition.Plus(0f, -ObjectOffset), 0f);
                }

                temp = source.Plus(-ObjectOffset, -ObjectOffset);
                a = source.PlusX(-ObjectOffset);
                b = source.PlusY(-ObjectOffset);
                if (finalWallVectors.ContainsKey(temp))
                {
                    if (finalWallVectors.ContainsKey(a))
                    {
                        if (finalWallVectors.ContainsKey(b))
                        {
                            CreateWallFadeCorner(worldPosition.Plus(-ObjectOffset, -ObjectOffset), 90f);
                        }
                    }
                }

                temp = source.PlusX(ObjectOffset);
                if (finalWallVectors.ContainsKey(temp))
                {
                    CreateWallFade(worldPosition.Plus(ObjectOffset, 0f), 90f);
                }

                temp = source.Plus(-ObjectOffset, ObjectOffset);
                a = source.PlusX(-ObjectOffset);
                b = source.PlusY(ObjectOffset);
                if (finalWallVectors.ContainsKey(temp))
                {
                    if (finalWallVectors.ContainsKey(a))
                    {
                        if (finalWallVectors.ContainsKey(b))
                        {
                            CreateWallFadeCorner(worldPosition.Plus(-ObjectOffset, ObjectOffset), 0f);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other pools, this one reuses from the front of the idle list. RemoveAt(0)
        /// shifts the remaining entries down by one.
        /// </summary>
        void CreateWallFade(Vector2 worldPosition, float zRotation)
        {
            GameObject fade;
            var rot = Quaternion.Euler(0f, 0f, zRotation);
            if (availableWallFades.Count > 0)
            {
                fade = availableWallFades[0];
                var fadeTransform = fade.transform;
                fadeTransform.localRotation = rot;
                fadeTransform.position = worldPosition;
                availableWallFades.RemoveAt(0);
            }
            else
            {
                fade = Instantiate(game.dungeonBlockFadePrefab, worldPosition, rot, wallFadeContainer);
            }
            fade.SetActiveIfNeeded();
            wallFades.Add(fade);
        }

        /// <summary>
        /// Deactivates every wall fade in use and moves it into the idle pool. Corner wall fades
        /// are not touched here.
        /// </summary>
        void _ReturnWallFadesToPool()
        {
            foreach (var fade in wallFades)
            {
                availableWallFades.Add(fade);
                fade.SetActive(false);
            }
            wallFades.Clear();
        }
    }
}
