/*
 * Pairs a movement speed rank type with its speed value as an inspector-editable component.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class MovementSpeedRank : MonoBehaviour
    {
        [Header("Movement Speed Rank")]
        public MovementSpeedRankType type;
        public float movementSpeed;
    }
}
