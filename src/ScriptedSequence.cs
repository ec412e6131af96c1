/*
 * Base class for scripted sequences, pooled by sequence ID. Starting a sequence looks up its
 * prefab in the database, takes a pooled instance or instantiates a new one, records it as
 * current, and calls OnStart. When a cutscene finishes fading to black, the subclass hook runs and
 * the instance returns to its pool and is disabled. Subclasses override OnStart, that hook and the
 * interactable name, and can track their progress through step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class ScriptedSequence : TallowBehaviour
    {
        [Header("Scripted Sequence")]
        public ScriptedSequenceID id;
        public bool mustBeActivatedByHost;

        protected ScriptedSequenceStep step;

        public static void StartScriptedSequence(ScriptedSequenceID sequenceID, BlessingID blessingID, PedestalStruct pedestalStruct)
        {
            // Create
            ScriptedSequence sequence = Database.Global.dict_scriptedSequences[sequenceID];
            // The dictionary holds the prefab, which is replaced by a live instance before
            // OnStart, so the prefab itself is never started.
            sequence = CreateScriptedSequenceFromPrefab(sequence);
            // Sequences started this way get a zero trigger point.
            sequence.OnStart(Vector2.zero, blessingID, pedestalStruct);
        }

        public virtual string NameForInteractable => "<ScriptedSequence.NameForInteractable>";

        public static ScriptedSequence CreateScriptedSequenceFromPrefab(ScriptedSequence prefab)
        {
            Game game = Game.Global;
            ScriptedSequence sequence = null;
            Dictionary<ScriptedSequenceID, List<ScriptedSequence>> dict = game.dictionary_scriptedSequenceIDs_scriptedSequenceLists;

            if (dict.ContainsKey(prefab.id))
            {
                List<ScriptedSequence> list = dict[prefab.id];
                int count = list.Count;

                // An empty list for the ID falls through to instantiation; the last pooled item is
                // taken so that removal is cheap.
                if (count > 0)
                {
                    int index = count - 1;
                    sequence = list[index];
                    list.RemoveAt(index);
                }
            }

            // Also reached when a pooled entry has been destroyed, because Unity's null check
            // treats it as missing.
            if (!sequence)
                sequence = Instantiate(prefab, game.scriptedSequenceContainer);

            game.currentScriptedSequences.Add(sequence);
            return sequence;
        }

        public virtual void OnPrefabReceivedMessageToStart(NetID dungeonRoomObjectNetID)
        {

        }

        public virtual void OnStart(Vector2 triggerWorldPoint, BlessingID blessingID, PedestalStruct pedestalStruct)
        {
        }

        protected void MakePlayersLookAtX(float x)
        {
            // Flips every player's creature body to face the given x position.
            foreach (KeyValuePair<NetID, PlayerStruct> kvp in game.currentGameStruct.netIDDatabase.playerStructs)
                kvp.Value.CreatureStruct.creature.body.FlipTowardsPositionX(x);
        }

        public void OnCutsceneFinishedFadingToBlack(CutsceneFinishType finishType)
        {
            // The subclass hook runs before pooling, while the instance is still in the current
            // list.
            _OnCutsceneFinishedFadingToBlack(finishType);
            ReturnScriptedSequenceToPool();
        }

        protected virtual void _OnCutsceneFinishedFadingToBlack(CutsceneFinishType finishType)
        {

        }

        public void ReturnScriptedSequenceToPool()
        {
            Dictionary<ScriptedSequenceID, List<ScriptedSequence>> dict = game.dictionary_scriptedSequenceIDs_scriptedSequenceLists;

            // The pool list for an ID is created on first return.
            if (!dict.ContainsKey(id))
                dict.Add(id, new List<ScriptedSequence>());

            dict[id].Add(this);
            game.currentScriptedSequences.Remove(this);
            // Disabled rather than destroyed, so CreateScriptedSequenceFromPrefab can reuse it
            // later.
            enabled = false;
        }
    }
}
