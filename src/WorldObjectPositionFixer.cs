/*
 * Keeps a creature body or a gib from settling inside level geometry. Every LateUpdate it tests
 * the position and snaps the object back to the last accepted position when the test fails. One of
 * the InitFixer overloads must run first to set the manipulated transform, the fixer type and the
 * starting fallback. PositionIsOkay first requires some collider from mask 2097152 at the point,
 * then applies type-specific block checks. Optional constructor data supplies a parent position,
 * tried as an alternative while no position has yet been accepted.
 */
namespace Tallowmere2
{
    using UnityEngine;

    public class WorldObjectPositionFixer : TallowBehaviour
    {
        [Header("World Object Position Fixer")]
        [SerializeField] private Transform transformToManipulate;
        [SerializeField] private WorldPositionFixerType type;
        /// <summary>
        /// Gib-only probe points: the position fails when one of them lies in a block or cling
        /// fixer, unless some top point is clear.
        /// </summary>
        [SerializeField] private Transform[] extraPointsToCheck;
        /// <summary>
        /// Top probe points, used both for the ceiling-cling test and as escape points when an
        /// extra point is blocked.
        /// </summary>
        [SerializeField] private Transform[] extraPointsToCheck_topPoints;
        /// <summary>
        /// Bottom probe points; a ceiling cling counts only when none of these lies in a block.
        /// </summary>
        [SerializeField] private Transform[] extraPointsToCheck_bottomPoints;

        [Header("Assigned @ Runtime")]
        public Vector2 lastGoodPosition;
        /// <summary>
        /// Set false by each InitFixer, so the next LateUpdate runs the full test even if the
        /// object has not moved.
        /// </summary>
        private bool lastGoodPositionIsValid;
        private CreatureBody creatureBody;
        private WorldObjectPositionFixerConstructorData constructorData;

        /// <summary>
        /// Radius of the door-collider search around a creature body position.
        /// </summary>
        private const float CreatureBodyRadiusCheck = 1.0f;

        /// <summary>
        /// Horizontal and vertical offset of the two probes above a creature body: position (10, 5)
        /// probes (9.85, 5.15) and (10.15, 5.15).
        /// </summary>
        private const float OffsetCheck = 0.15f;

        public void InitFixer(Transform newTransformToManipulate, WorldPositionFixerType newType, WorldObjectPositionFixerConstructorData newConstructorData)
        {
            transformToManipulate = newTransformToManipulate;
            type = newType;
            constructorData = newConstructorData;

            lastGoodPositionIsValid = false;
            // With constructor data the first fallback is the parent's world position; otherwise
            // it is where the transform already is.
            lastGoodPosition = constructorData.useData ? constructorData.parentWorldPosition : (Vector2)transformToManipulate.position;
        }

        #region creature

        /// <summary>
        /// Creature variant: the starting position becomes the fallback, and setting creatureBody
        /// enables the door, extra-point and rigidbody handling below.
        /// </summary>
        public void InitFixer(Transform newTransformToManipulate, CreatureBody newCreatureBody)
        {
            transformToManipulate = newTransformToManipulate;
            type = WorldPositionFixerType.CreatureBody;

            lastGoodPositionIsValid = false;
            lastGoodPosition = transformToManipulate.position;

            creatureBody = newCreatureBody;
        }

        private void LateUpdate()
        {
            if (Time.timeScale <= 0.0f) { return; }

            var thisTransformPosition = (Vector2)transform.position;

            // A position that is unchanged and already accepted is not tested again; this compares
            // this object's own transform, not transformToManipulate.
            if (lastGoodPositionIsValid && thisTransformPosition == lastGoodPosition) { return; }

            if (creatureBody)
            {
                var creature = creatureBody.creature;

                // On any frame the position has moved, a dead player-owned creature is made to
                // fall over before the test runs.
                if (!creature.IsAlive && creature.BelongsToAPlayer)
                {
                    creature._FallOver();
                }
            }

            bool applyOffsets = false;
            bool positionIsOkay = PositionIsOkay(thisTransformPosition, applyOffsets);

            // When the current spot fails and parent data remains, the parent position is tested
            // with offsets applied, because the probe transforms still sit at the failed spot.
            if (!positionIsOkay && constructorData.useData)
            {
                Vector2 possibleNewPosition = constructorData.parentWorldPosition;
                applyOffsets = true;

                if (PositionIsOkay(possibleNewPosition, applyOffsets))
                {
                    thisTransformPosition = possibleNewPosition;
                    positionIsOkay = true;

                    // Both the transform and any Rigidbody2D on it are moved, with velocity
                    // cleared.
                    transformToManipulate.position = thisTransformPosition;
                    TransformToManipulate_MoveToPosition(thisTransformPosition);
                }
            }

            if (positionIsOkay)
            {
                this.lastGoodPosition = thisTransformPosition;
                this.lastGoodPositionIsValid = true;
                // Once any position passes, parent data is dropped until the next InitFixer; from
                // then on, failures fall back only to lastGoodPosition.
                constructorData.useData = false;

                if (creatureBody)
                {
                    creatureBody.katana_teleportedThisFrame = false;
                }
            }
            else
            {
                transformToManipulate.position = lastGoodPosition;

                if (creatureBody)
                {
                    // After a rejected teleport, the body still turns toward katana_facePositionX
                    // if it is not already facing that way.
                    if (creatureBody.katana_teleportedThisFrame)
                    {
                        float facePositionX = creatureBody.katana_facePositionX;
                        if (!creatureBody.IsFacingX(facePositionX))
                        {
                            creatureBody.FacePositionXImmediately(facePositionX);
                        }

                        creatureBody.katana_teleportedThisFrame = false;
                    }

                    // Creature bodies are moved through their own rigidbody with zero velocity, so
                    // the motion that led into the rejected spot stops.
                    creatureBody.thisRigidbody.SetPositionAndVelocity(lastGoodPosition, Vector2.zero);
                }
                else
                {
                    TransformToManipulate_MoveToPosition(lastGoodPosition);
                }
            }
        }

        private void TransformToManipulate_MoveToPosition(Vector2 newPosition)
        {
            // Objects without a Rigidbody2D rely on the transform assignment alone.
            var rb = transformToManipulate.GetComponent<Rigidbody2D>();
            if (rb)
            {
                rb.SetPositionAndVelocity(newPosition, Vector2.zero);
            }
        }

        #endregion creature

        private bool PositionIsOkay(Vector2 worldPosition, bool applyOffsets)
        {
            Collider2D[] structures = game.nonAllocColliders;

            // check existence of structures at point
            {
                // A point with no collider from this mask fails at once, whatever the type.
                int structuresLength = Physics2D.OverlapPointNonAlloc(worldPosition, structures, 2097152);

                if (structuresLength <= 0) { return false; }
            }

            switch (type)
            {
                case WorldPositionFixerType.CreatureBody:
                {
                    Vector2 newPoint = worldPosition;
                    int structuresLength = Physics2D.OverlapCircleNonAlloc(newPoint, CreatureBodyRadiusCheck, structures, 256);
                    for (int i = 0; i < structuresLength; i++)
                    {
                        var item = structures[i];
                        var itemGameObject = item.gameObject;
                        // The scan stops at the first door collider that the position is not to
                        // the right of. Past such a door, a non-kitten fails if the door is closed
                        // and stops scanning if it is open, while kittens keep scanning.
                        if (itemGameObject.CompareTag("DoorCollider"))
                        {
                            bool worldPositionIsWithinDoorX = worldPosition.x > item.transform.position.x;
                            if (!worldPositionIsWithinDoorX) { break; }

                            if (!creatureBody.IsKitten)
                            {
                                bool doorIsClosed = itemGameObject.GetComponent<DungeonRoomObjectPart>().parentDungeonRoomObject.ThisDoor.IsClosed;
                                if (doorIsClosed)
                                {
                                    return false;
                                }

                                break;
                            }
                        }
                    }

                    Vector2 newPointTopLeft = worldPosition.Plus(-OffsetCheck, OffsetCheck);
                    if (game.TotalBlocksOnPoint(newPointTopLeft) > 0)
                    {
                        return false;
                    }

                    Vector2 newPointTopRight = worldPosition.Plus(OffsetCheck, OffsetCheck);
                    if (game.TotalBlocksOnPoint(newPointTopRight) > 0)
                    {
                        return false;
                    }

                    if (creatureBody)
                    {
                        // These body points are checked at their current world positions,
                        // regardless of applyOffsets.
                        var extraPoints = creatureBody.positionFixer_extraPoints;
                        foreach (var extraPoint in extraPoints)
                        {
                            if (game.TotalBlocksOnPoint(extraPoint.position) > 0) { return false; }
                        }
                    }

                    break;
                }

                case WorldPositionFixerType.Gib:
                {
                    // A gib clinging to a ceiling is accepted before any other probe is checked.
                    if (PositionIsClingingToCeiling(worldPosition, applyOffsets))
                    {
                        return true;
                    }

                    var thisTransform = transform;
                    foreach (var extraPoint in extraPointsToCheck)
                    {
                        Vector2 point;

                        if (applyOffsets)
                        {
                            float x = thisTransform.GetOffsetX(extraPoint);
                            float y = thisTransform.GetOffsetY(extraPoint);
                            point = worldPosition.Plus(x, y);
                        }
                        else
                        {
                            point = extraPoint.position;
                        }

                        // The first blocked extra point decides: the position then passes only if
                        // some top point is free of blocks and cling fixers. With one extra and
                        // one top point, a blocked extra with a clear top passes, and both blocked
                        // fails.
                        int totalBlocksOnPoint = game.TotalBlocksOrClingFixersOnPoint(point);
                        if (totalBlocksOnPoint > 0)
                        {
                            if (extraPointsToCheck_topPoints.Length > 0)
                            {
                                foreach (var topPoint in extraPointsToCheck_topPoints)
                                {
                                    if (applyOffsets)
                                    {
                                        float x = thisTransform.GetOffsetX(topPoint);
                                        float y = thisTransform.GetOffsetY(topPoint);
                                        point = worldPosition.Plus(x, y);
                                    }
                                    else
                                    {
                                        point = topPoint.position;
                                    }

                                    if (game.TotalBlocksOrClingFixersOnPoint(point) == 0) { return true; }
                                }
                            }

                            return false;
                        }
                    }
                    break;
                }
            }

            // Reached when no type-specific check failed, including for types that have no case.
            return true;
        }

        private bool PositionIsClingingToCeiling(Vector2 worldPosition, bool applyOffsets)
        {
            // Without top points there is no ceiling cling.
            if (extraPointsToCheck_topPoints.Length == 0) { return false; }

            bool topA = false;

            Vector2 point;
            float x, y;

            var thisTransform = transform;
            foreach (var topPoint in extraPointsToCheck_topPoints)
            {
                if (applyOffsets)
                {
                    x = thisTransform.GetOffsetX(topPoint);
                    y = thisTransform.GetOffsetY(topPoint);
                    point = worldPosition.Plus(x, y);
                }
                else
                {
                    point = topPoint.position;
                }

                // A cling needs at least one top point inside a block and no bottom point inside
                // one, and cling fixers are not counted. Top blocked with bottom clear gives true;
                // both blocked gives false.
                if (game.TotalBlocksOnPoint(point) > 0)
                {
                    topA = true;
                    break;
                }
            }

            if (topA)
            {
                bool bottomA = false;

                foreach (var bottomPoint in extraPointsToCheck_bottomPoints)
                {
                    if (applyOffsets)
                    {
                        x = thisTransform.GetOffsetX(bottomPoint);
                        y = thisTransform.GetOffsetY(bottomPoint);
                        point = worldPosition.Plus(x, y);
                    }
                    else
                    {
                        point = bottomPoint.position;
                    }

                    if (game.TotalBlocksOnPoint(point) > 0)
                    {
                        bottomA = true;
                        break;
                    }
                }

                if (!bottomA)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Optional fallback position for InitFixer; when useData is false, LateUpdate has no
    /// alternative to lastGoodPosition.
    /// </summary>
    public struct WorldObjectPositionFixerConstructorData
    {
        /// <summary>
        /// No fallback: useData false and a zero position.
        /// </summary>
        public static WorldObjectPositionFixerConstructorData empty => new WorldObjectPositionFixerConstructorData(false, Vector2.zero);

        public bool useData;
        public Vector2 parentWorldPosition;

        public WorldObjectPositionFixerConstructorData(bool newUseData, Vector2 newParentWorldPosition)
        {
            useData = newUseData;
            parentWorldPosition = newParentWorldPosition;
        }

        public WorldObjectPositionFixerConstructorData(GibStruct gibStruct)
        {
            useData = gibStruct.positionFixer_usesParentCreatureBodyData;
            parentWorldPosition = gibStruct.positionFixer_parentCreatureBodyCenterPointWorldPosition;
        }

        public WorldObjectPositionFixerConstructorData(CreatureBody creatureBody)
        {
            // Uses the body's center point when a body exists; otherwise it takes the same values
            // as empty.
            if (creatureBody)
            {
                useData = true;
                parentWorldPosition = creatureBody.centerPoint.position;
            }
            else
            {
                useData = false;
                parentWorldPosition= Vector2.zero;
            }
        }
    }
}
