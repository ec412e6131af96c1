/*
 * An interactable room object that, when used, spawns the Ruskarro boss at its own position in the
 * current dungeon room.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class RuskarroBossCutsceneTrigger : DungeonRoomObject
    {
        public override string GetInteractableActionStringForCreature(Creature creature)
        {
            return GetString("Ruskarro_BeginBossSequence");
        }

        public override void OnCreaturePressedActionToInteract(Creature creature)
        {
            CreaturePrefab creaturePrefab = db.GetCreaturePrefabByID(CreaturePrefabID.Boss_Ruskarro);
            // Builds the boss's data from its prefab with the dark faction and the trigger's
            // position; the other arguments are passed as literal values.
            CreatureStruct creatureStruct = new CreatureStruct(game.currentGameStruct, creaturePrefab, creaturePrefab.CreatureBody, creaturePrefab.characterClass, Vector2.zero, transform.position, uint.MaxValue, null, Vector2.zero, true, 0, 0, 0, 1, false, NetID.zero, 0, db.faction_dark, false, default(CreatureSpawnType));
            NetIDDatabase netIDDatabase = game.currentGameStruct.netIDDatabase;
            // The room ID, a master net ID and insertion into the net ID database all come before
            // instantiation, so the creature is registered by the time it is built.
            creatureStruct.parentDungeonRoomNetID = game.currentGameStruct.CurrentDungeonRoomNetID;
            creatureStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
            netIDDatabase.InsertCreatureStruct(creatureStruct);
            const bool forceInstantiatePrefab = false;
            Creature.InstantiateCreature(creatureStruct, game.seedFactory_generic, forceInstantiatePrefab);
        }

    }
}
