/*
 * Interactable waypoint that sends the players on to another room or sequence. SetStyle picks
 * which of three visual containers is shown. CanInteractWith allows use only when no room
 * transition is running and the waypoint has either a sequence ID or a nonzero target waypoint net
 * ID. On a press, every player creature must be alive and inside the box between the two corner
 * points. Online, only the host or captain sends a single enter request, guarded by
 * isWaitingToBeginTransitioningToRoom. Offline, the struct moves the players directly.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    public class DungeonRoomObject_Waypoint : DungeonRoomObject
    {
        [Header("Waypoint")]
        public ParticleSystem transitionSwirls;
        public Rotator transitionSwirlRotator;
        public Transform point_topRight;
        public Transform point_bottomLeft;
        public Transform leftFlamePoint;
        public Transform rightFlamePoint;

        [Header("Containers")]
        public GameObject container_default;
        public GameObject container_greenHydra;
        public GameObject container_purpleEvilTemp;

        [Header("Assigned @ Runtime")]
        public WaypointStruct waypointStruct;

        public override DungeonRoomObjectStruct CreateObjectStructFromReader(NetDataReader reader)
        {
            return new WaypointStruct(reader);
        }

        /// <summary>
        /// Players spawn 0.85 units below the waypoint's transform.
        /// </summary>
        public override Vector2 WorldPositionForPlayerSpawning => ((Vector2)transform.position).Plus(0, -0.85f);

        /// <summary>
        /// Exactly one container is active for each of the three listed styles; any other style
        /// value hides all three.
        /// </summary>
        public void SetStyle(WaypointStyle style)
        {
            container_default.SetActiveAsNeeded(style == WaypointStyle.Default);
            container_greenHydra.SetActiveAsNeeded(style == WaypointStyle.HydraGreen);
            container_purpleEvilTemp.SetActiveAsNeeded(style == WaypointStyle.PurpleEvilTemp);
        }

        public override string Name => GetString("DungeonRoomObject_Waypoint");

        public override string GetInteractableActionStringForCreature(Creature creature)
        {
            // When a sequence is attached, the action text names that sequence's area in place of
            // [area_name].
            var sequence = waypointStruct.Sequence;
            if (sequence)
            {
                var sb = New.StringBuilder(GetString("Area_ActivateWaypoint_AreaName")).Replace("[area_name]", sequence.AreaName);
                return sb.ToString();
            }
            return GetString("DungeonRoomObject_UseWaypoint");
        }

        public override bool MustBeGrounded => true;

        public override bool CanInteractWith(CreatureStruct creatureStruct)
        {
            if (game.dungeonRoomTransitioner.IsEnabled)
            {
                return false;
            }
            // The sequence ID is checked before the target ID, so a waypoint with a sequence stays
            // usable even when its target net ID is zero.
            if (waypointStruct.sequenceID != DungeonRoomSequenceID.Null)
            {
                return true;
            }
            if (waypointStruct.targetWaypointNetID.ushortValue == 0)
            {
                return false;
            }
            return true;
        }

        public override void OnCreaturePressedActionToInteract(Creature creature)
        {
            GameStruct gameStruct = game.currentGameStruct;
            if (!gameStruct.AllPlayerCreaturesAreAlive)
            {
                game.canvas_miniWarnings.ShowWarning(db.GetLanguageString("HUD_AllPlayersMustBeAlive"));
                return;
            }
            var point1 = (Vector2)(point_bottomLeft.position);
            var point2 = (Vector2)(point_topRight.position);
            // Checks every player struct in the net ID database. The first player whose creature
            // center fails IsInsideVectors against the two corner points stops the interaction.
            foreach (var kvp in gameStruct.netIDDatabase.playerStructs)
            {
                var value = kvp.Value;
                if (!value.CreatureStruct.creature.body.centerPoint.position.IsInsideVectors(point1, point2))
                {
                    game.canvas_miniWarnings.ShowWarning(db.GetLanguageString("HUD_AllPlayersMustBeOnWaypoint"));
                    if (device.IsOnline)
                    {
                        var ns = new NetworkStruct_Byte_NetID(
                            (byte)MiniWarningType.PlayerWantsToUseWaypoint, creature.creatureStruct.ParentPlayerStruct.netID);
                        network.message_showMiniWarning.SendToServer(ns);
                    }
                    return;
                }
            }

            // Some *sequences* do a thing where they actually populate the game struct *beforehand*. This is to support *optional ending* sequences.
            if (waypointStruct.sequenceID != DungeonRoomSequenceID.Null && waypointStruct.targetWaypointNetID.ushortValue == 0)
            {
                Debug.LogError("ERROR: DungeonRoomObject_Waypoint.OnCreaturePressedActionToInteract >> Need to cater for sequenceID here");
                waypointStruct.Sequence.PopulateRoomParamsForGameStruct(gameStruct);
            }

            if (device.IsOnline)
            {
                if (!device.IsHostOrCaptain)
                {
                    game.canvas_miniWarnings.ShowWarning(db.GetLanguageString("HUD_CaptainNeedsToActivateWaypoint"));
                    var ns = new NetworkStruct_Byte_NetID(
                        (byte)MiniWarningType.PlayerWantsToUseWaypoint, creature.creatureStruct.ParentPlayerStruct.netID);
                    network.message_showMiniWarning.SendToServer(ns);
                    return;
                }
                if (device.isWaitingToBeginTransitioningToRoom)
                {
                    game.canvas_miniWarnings.ShowWarning(db.GetLanguageString("HUD_WaitingForServer"));
                    return;
                }
                // The flag is set before the request is sent, so later presses show the
                // waiting-for-server warning instead of sending again.
                device.isWaitingToBeginTransitioningToRoom = true;
                // The request carries the first active human player's net ID as the captain, not
                // necessarily the net ID of the creature that pressed.
                var captain = game.activeHumanPlayers[0];
                var ns2 = new NetworkStruct_NetID_NetID(captain.playerStruct.netID, waypointStruct.netID);
                network.message_enterWaypoint.SendToServer(ns2);
            }
            else
            {
                waypointStruct.MakePlayersEnterWaypoint();
            }
        }
    }
}
