/*
 * Each frame checks which creatures overlap its box and, when a player creature stands still
 * inside, calls its enter hook; an existing speech bubble fades out once no creature overlaps.
 */
using UnityEngine;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{
    public class Trigger_LadyTallowmere : Trigger
    {
        [Header("Trigger: LadyTallowmere")]
        public VoiceBox voiceBox;
        public BoxCollider2D boxCollider;

        void Update()
        {
            Bounds bounds = boxCollider.bounds;
            Collider2D[] nonAllocColliders = game.nonAllocColliders;
            // Writes into the game's shared collider buffer, so the results are capped at that
            // buffer's length and must be used within this frame.
            int count = Physics2D.OverlapAreaNonAlloc(bounds.BottomLeftPoint(), bounds.TopRightPoint(), nonAllocColliders, (int)LayerMaskIndex.Creature);
            if (count > 0)
            {
                if (voiceBox.speechBubble) return;
                for (int n = 0; n < count; n++)
                {
                    Creature creature = nonAllocColliders[n].GetComponent<CreatureCollider>().creatureBody.creature;
                    // A player counts only with zero velocity and no pending move, so walking
                    // through the box does not trigger it.
                    if (creature.player && creature.body.thisRigidbody.velocity == Vector2.zero && creature.body.pendingMovementDirection == Direction.None)
                    {
                        OnCreatureEnteredTrigger(creature);
                        return;
                    }
                }
            }
            else if (voiceBox.speechBubble)
            {
                voiceBox.speechBubble.FadeOut();
            }
        }
    
        public override void OnCreatureEnteredTrigger(Creature creature)
        {
            if (voiceBox.speechBubble) return;
        }
    }
}
