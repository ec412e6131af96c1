/*
 * Makes Lady T leave at the end of the demo. It records a departure world event on the current
 * game struct, finds the object tagged "LadyTallowmere", takes her body's centre position and
 * deactivates her. It then marks that spot with mystery particles, a purple waypoint flare and a
 * blip sound.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Action_DemoEnd_MakeLadyTDepart : Action
    {
        public override void ExecuteAction()
        {
            //Allow her to move...
            bool departsAtDoorToAlternateEntrance = true;
            WorldEventID worldEventID = WorldEventID.DemoEnd_LadyTHasDeparted;
            ushort additionalData = 1;
            WorldEvent worldEvent = new WorldEvent(worldEventID, departsAtDoorToAlternateEntrance, additionalData);
            game.currentGameStruct.SetWorldEvent(worldEvent);

            //Hide her...
            GameObject ladyTGO = GameObject.FindWithTag("LadyTallowmere");
            // The position is read before the object is deactivated, and the particles, flare and
            // sound all use it.
            Vector2 lastLocation = (Vector2)ladyTGO.GetComponent<Creature>().body.centerPoint.position;
            ladyTGO.SetInactiveIfNeeded();

            //Mark where she was...
            game.EmitHomeRoomMysteryParticlesOneOff(lastLocation);
            // The flare is coloured and initialised right after it is instantiated.
            WaypointFlare waypointFlare = Object.Instantiate(db2.prefab_waypointFlare, lastLocation, Quaternion.identity);
            waypointFlare.SetColor_PurpleEvil();
            waypointFlare.OnInstantiated();
            db2.waypointBlipSoundProfile.PlaySoundEffect();
        }
    } 
}
