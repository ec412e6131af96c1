/*
 * Pools decals of one type, keeping one list per DecalID, and places them in the current dungeon
 * room. RebuildForDatabase treats each child transform as a decal prefab and registers it with the
 * database. CreateDecal takes an instance from the pool or instantiates one, positions it and adds
 * it to the room. ReturnDecalToGroup puts an instance back under this group, inactive.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class DecalGroup : TallowBehaviour
    {
        [Header("Decal Group")]
        public DecalType decalType;
        /// <summary>
        /// Chance from 0 to 1 that a call without a prefab produces a decal.
        /// </summary>
        [Range(0f, 1f)]
        public float chanceToCreateDecal;
        public List<Decal> prefabs = new List<Decal>();
        public Dictionary<DecalID, List<Decal>> dictionary_decalIDs_decalLists = new Dictionary<DecalID, List<Decal>>();


        public void RebuildForDatabase(Database parentDatabase)
        {
            // Clearing first lets a rebuild run again without repeated keys. Every child must
            // carry a Decal component with a DecalID unique within this group, since
            // Dictionary.Add throws on a repeated key.
            dictionary_decalIDs_decalLists.Clear();
            prefabs.Clear();
            foreach (Transform childTransform in transform)
            {
                Decal decalPrefab = childTransform.GetComponent<Decal>();
                decalPrefab.decalGroup = this;
                prefabs.Add(decalPrefab);
                DecalID id = decalPrefab.id;
                dictionary_decalIDs_decalLists.Add(id, new List<Decal>());

                parentDatabase.decals.Add(decalPrefab);
                parentDatabase.dict_decals.Add(id, decalPrefab);
            }
        }

        public Decal CreateDecal(Decal prefab, Vector2 position, float zAngle, float xScale)
        {
            switch (decalType)
            {
                // Blood decals are skipped when the blood option is off, and scorch marks when
                // bullshotMode is set. Both return null before any random number is drawn.
                case DecalType.Blood:
                    if (!game.option_blood.IsEnabled)
                        return null;
                    break;
                case DecalType.ScorchMark:
                    if (app.localSettings.bullshotMode)
                        return null;
                    break;
            }

            SeedFactory seedFactory = game.seedFactory_generic;
            // Unity's bool conversion is false for a null or destroyed prefab. A given prefab
            // always produces a decal with the given angle and x scale. Otherwise a roll decides:
            // with a chance of 0.25, a roll of 0.2 creates a decal and a roll of 0.3 returns null.
            bool prefabWasGiven = prefab;
            if (prefabWasGiven || seedFactory.GetRandomFloat(0f, 1f) <= chanceToCreateDecal)
            {
                if (!prefab)
                {
                    int index = seedFactory.GetRandomInt(0, prefabs.Count);
                    prefab = prefabs[index];
                }

                List<Decal> list = dictionary_decalIDs_decalLists[prefab.id];
                int count = list.Count;
                Decal decal;
                if (count > 0)
                {
                    int lastIndex = count - 1;
                    decal = list[lastIndex];
                    list.RemoveAt(lastIndex);
                }
                else
                    decal = Instantiate(prefab);

                Transform decalTransform = decal.transform;
                decalTransform.position = position;
                
                // Without a given prefab, the rotation is random between 0 and 360 degrees and the
                // scale is left unchanged.
                float __zAngle = (prefabWasGiven) ? zAngle : game.seedFactory_generic.GetRandomFloat(0f, 360f);
                decalTransform.localEulerAngles = new Vector3(0f, 0f, __zAngle);
                
                if (prefabWasGiven)
                    decalTransform.localScale = new Vector3(xScale, 1f, 1f);

                decal.SetActiveIfNeeded();

                DungeonRoom dungeonRoom = game.dungeonRoom;
                // The decal moves under the room's decal container and is registered with the
                // room. ReturnDecalToGroup later moves it back under this group.
                decalTransform.parent = dungeonRoom.decalContainer;
                dungeonRoom.AddDecal(decal);

                return decal;
            }

            return null;
        }

        public void ReturnDecalToGroup(Decal decal)
        {
            // Reparenting and clearing the room object link detach the decal from its room.
            // Deactivating it keeps the pooled instance hidden until CreateDecal activates it
            // again.
            decal.transform.parent = transform;
            decal.parentDungeonRoomObject = null;
            decal.gameObject.SetActive(false);
            dictionary_decalIDs_decalLists[decal.id].Add(decal);
        }
    }
}
