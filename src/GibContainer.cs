/*
 * Holds the gib prefabs of one container and a reuse pool per GibID. RebuildForDatabase registers
 * each active child as a prefab, both here and in the Database. CreateGibFromPrefab takes a pooled
 * copy or instantiates a new one under the room's gib container, and ReturnGibToContainer puts
 * used copies back. InstantiateCorpseGibs spawns one copy of each prefab for a corpse and records
 * their structs in a network blob.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
    public class GibContainer : TallowBehaviour
    {
        [Header("Gib Container")]
        public List<Gib> gibs = new List<Gib>();

        //This will allow for multiple Gib pools to be generated for identical copies of each individual Gib type.
        public Dictionary<GibID, List<Gib>> dictionary_gibIDs_gibLists = new Dictionary<GibID, List<Gib>>();

        //corpse gib struct instantiation...
        public void InstantiateCorpseGibs(Vector2 worldPosition, bool corpseWasFacingWest, bool assignGibToGibStruct, NetworkedRoomStructBlob gibBlob, bool makeGibFly, Vector2 fromPosition, Vector2 corpseVelocity, Vector2 corpsePosition, float extraYForce, bool corpseWasElite, Transform parentCreatureBodyCenterPoint)
        {
            // Prefabs are children of this container, so moving it first places each new gib at
            // its prefab's offset around the corpse; a west-facing corpse mirrors them with an x
            // scale of -1.
            transform.position = worldPosition;
            float xScale = corpseWasFacingWest ? -1f : 1f;
            Vector3 localScale = new Vector3(xScale, 1f, 1f);

            foreach (Gib gibPrefab in gibs)
            {
                Gib gib = CreateGibFromPrefab(gibPrefab);
                gib.transform.localScale = localScale;
                gib.spriteRenderer.sortingOrder = game.NextGibOrderNumber;
                GibStruct gibStruct = gib.CreateNewGibStruct(assignGibToGibStruct, true, parentCreatureBodyCenterPoint);
                gibStruct.IsFacingEast = !corpseWasFacingWest;

                if (corpseWasElite)
                {
                    if (gib.profile is GibProfile_Head)
                    {
                        gibStruct.type = GibStructType.EliteHead;
                    }
                }

                gibBlob.gibStructs.Add(gibStruct);

                // Order matters: the struct exists before OnGibStart, which hands it to the
                // position fixer and poller, and Fly sets the velocity only after start-up.
                gib.OnValuesAreBeingAppliedFromGibStruct();
                gib.OnGibStart();

                if (makeGibFly) { gib.Fly(fromPosition, corpseVelocity, corpsePosition, extraYForce); }
            }
        }

        public Gib CreateGibFromPrefab(Gib gibPrefab)
        {
            Gib returnValue;
            // Throws KeyNotFoundException if the prefab's ID was never registered by
            // RebuildForDatabase.
            List<Gib> gibPool = dictionary_gibIDs_gibLists[gibPrefab.id];
            int objectIndex = gibPool.Count;

            // Reuse takes the last pooled gib, so removal does not shift the list. The gib is then
            // moved to the prefab's current position and reset.
            if (objectIndex > 0)
            {
                int index = objectIndex - 1;
                returnValue = gibPool[index];
                gibPool.RemoveAt(index);

                Transform returnTransform = returnValue.transform;
                returnTransform.parent = game.dungeonRoom.gibContainer;
                returnTransform.position = gibPrefab.transform.position;
                returnValue.OnRemovedFromPool();
            }
            else
            {
                // Deactivating the prefab first makes the clone start inactive; OnGibStart
                // activates it later.
                gibPrefab.SetInactiveIfNeeded();
                returnValue = Instantiate(gibPrefab, gibPrefab.transform.position, Quaternion.identity, game.dungeonRoom.gibContainer);
            }
            returnValue.OnInstantiated();
            return returnValue;
        }
        public Gib RandomGibPrefab { get { return gibs[game.seedFactory_generic.GetRandomInt(0, gibs.Count)]; } }
        
        //Gib inserted into Database...
        public void RebuildForDatabase(Database parentDatabase)
        {
            gibs.Clear();
            dictionary_gibIDs_gibLists.Clear();

            foreach (Transform child in transform)
            {
                if (child.gameObject.activeSelf)
                {
                    Gib lookupComponent = child.GetComponent<Gib>();
                    lookupComponent.enabled = false;
                    lookupComponent.container = this;
                    gibs.Add(lookupComponent);
                    // Dictionary.Add throws on a repeated ID, so each active child needs a
                    // distinct GibID within this container and across the Database dictionary.
                    dictionary_gibIDs_gibLists.Add(lookupComponent.id, new List<Gib>());
                    parentDatabase.gibs.Add(lookupComponent);
                    parentDatabase.dict_gibs.Add(lookupComponent.id, lookupComponent);

                    //can be used for random treasure drops
                    if (lookupComponent is Gib_Treasure && ((Gib_Treasure)lookupComponent).canBeAddedToDatabaseAsRandomTreasure) { parentDatabase.treasureGibPrefabs.Add((Gib_Treasure)lookupComponent); }
                }
            }
        }
        public void ReturnGibToContainer(Gib gib)
        {
            // Pooled gibs are reparented here, deactivated and disabled until CreateGibFromPrefab
            // reuses them.
            dictionary_gibIDs_gibLists[gib.id].Add(gib);
            gib.transform.parent = transform;
            gib.OnReturnToGibContainer();
            gib.SetInactiveIfNeeded();
            gib.enabled = false;
        }
    }
}
