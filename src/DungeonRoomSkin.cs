/*
 * Holds a room skin's visual and audio pieces: block, wall and skirting prefabs, a music track,
 * runtime pools of those pieces, and an optional soot particle system. EmitSootParticlesIfNeeded
 * emits at most one particle per call and then restarts sootTimer, so repeated calls spread
 * particles sootTimerDuration apart. Subclasses add decals and doodads by overriding
 * CreateDecalDoodadStructsForRoomStruct.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomSkin : TallowBehaviour
    {
        [Header("Dungeon Room Skin")]
        public DungeonRoomSkinID id;

        public LanguageString languageString_name;

        public LanguageString languageString_description;

        public DungeonRoomBlock blockPrefab;
        public DungeonRoomWall wallPrefab;
        public DungeonRoomBlockSkirting skirtingPrefab;

        public MusicTrack musicTrack;
        
        [Header("Soot Particles")]
        public ParticleSystem sootParticles;
        public Timer sootTimer = new Timer();   public float sootTimerDuration;
        
        // Particles
        public void EmitSootParticlesIfNeeded()
        {
            // Nothing happens when no particle system is assigned or while the timer is still
            // running.
            if(sootParticles && sootTimer.IsDone)
            {
                Camera mainUnityCamera = game.MainUnityCamera;
                // Unity screen coordinates start at the bottom-left, so topLeft holds the view's
                // bottom-left world corner and bottomRight its top-right corner. The random
                // emission point is drawn between these two corners.
                Vector2 topLeft = (Vector2)mainUnityCamera.ScreenToWorldPoint(new Vector2(0, 0));
                Vector2 bottomRight = (Vector2)mainUnityCamera.ScreenToWorldPoint(new Vector2(Screen.width,Screen.height));
                
                SeedFactory sf = game.seedFactory_generic;
                float xMin = sf.GetRandomFloat(topLeft.x, bottomRight.x);
                float yMin = sf.GetRandomFloat(topLeft.y, bottomRight.y);
                
                sootParticles.EmitAtPosition(1, new Vector2(xMin, yMin));

                // Restarting the timer here limits emission to one particle per sootTimerDuration.
                sootTimer.SetNewDuration(sootTimerDuration);
            }
        }

        [Header("Object Pools - Assigned @ Runtime")]
        public List<DungeonRoomBlock> availableBlocks = new List<DungeonRoomBlock>();
        public List<DungeonRoomWall> availableWalls = new List<DungeonRoomWall>();
        public List<DungeonRoomBlockSkirting> availableSkirtings = new List<DungeonRoomBlockSkirting>();   

        /// <summary>
        /// The base version adds nothing, so skins without an override get no decals or doodads.
        /// </summary>
        public virtual void CreateDecalDoodadStructsForRoomStruct(DungeonRoomStruct roomStruct, SeedFactory seedFactory, List<DungeonRoomObjectStruct> objectStructs, List<CreatureStruct> creatureStructs)
        {
            // To be overriden.
        }
    }
}
