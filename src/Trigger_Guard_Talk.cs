/*
 * Trigger subclass that only holds a voice box and a box collider.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Trigger_Guard_Talk : Trigger
    {
        [Header("Trigger: Guard - Talk")]
        public VoiceBox voiceBox;
        public BoxCollider2D boxCollider;
    }
}
