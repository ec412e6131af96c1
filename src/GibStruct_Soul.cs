/*
 * Adds a soul's wandering state to the gib struct. State, timer, anchor positions, speed and
 * target creature travel as a nested tagged block inside the base stream's extra-data tag. The tag
 * values reuse 1 to 7 without clashing, because this block is read by its own loop until its own
 * 255.
 */
using System;
using UnityEngine;
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
    [Serializable]
    public class GibStruct_Soul : GibStruct
    {
        private const byte HeaderByte_Soul_State = 1;
        private const byte HeaderByte_Soul_TimerData = 2;
        private const byte HeaderByte_Soul_OriginalPosition = 3;
        private const byte HeaderByte_Soul_PreviousPosition = 4;
        private const byte HeaderByte_Soul_NearbyPosition = 5;
        private const byte HeaderByte_Soul_CurrentMovementSpeed = 6;
        private const byte HeaderByte_Soul_TargetCreatureNetID = 7;
        private const byte HeaderByte_Soul_END = 255;




        [Header("GibStruct: Soul")]
        public GibSoulState soulState;
        public Vector2 originalPosition;
        public Vector2 previousPosition;
        public Vector2 nearbyPosition;
        public float currentMovementSpeed;

        [Header("Assigned @ Runtime")]
        public NetID targetCreatureNetID;
        public Creature targetCreature;

        /// <summary>
        /// Always true, so every soul struct writes its nested block.
        /// </summary>
        protected override bool UsesCustomExtendedData => true;

        /// <summary>
        /// The timer lives in the struct, so the wander or pause timing travels with it.
        /// </summary>
        public Timer timer = new Timer();

        /// <summary>
        /// Souls never pass a parent body center point.
        /// </summary>
        public GibStruct_Soul(Gib_Soul gibSoul, bool isBeingCreatedFromPrefab)
        {
            Transform parentCreatureBodyCenterPoint = null;
            _CONSTRUCTOR_ApplyBaseValuesFromGib(gibSoul, isBeingCreatedFromPrefab, parentCreatureBodyCenterPoint);
        }

        /// <summary>
        /// Fields whose tag is absent keep their current values.
        /// </summary>
        protected override void _ImportExtraDataFromReader(NetDataReader reader)
        {
            while (reader.AvailableBytes > 0)
            {
                byte headerByte = reader.GetByte();
                switch (headerByte)
                {
                    case HeaderByte_Soul_END: return;

                    case HeaderByte_Soul_State: soulState = (GibSoulState)reader.GetByte(); break;
                    case HeaderByte_Soul_TimerData:
                        TimerData timerData = reader.GetTimerData();
                        timer.ImportTimerData(timerData);
                        break;

                    case HeaderByte_Soul_OriginalPosition: originalPosition = reader.GetVector2(); break;
                    case HeaderByte_Soul_PreviousPosition: previousPosition = reader.GetVector2(); break;
                    case HeaderByte_Soul_NearbyPosition: nearbyPosition = reader.GetVector2(); break;
                    case HeaderByte_Soul_CurrentMovementSpeed: currentMovementSpeed = reader.GetFloat(); break;
                    case HeaderByte_Soul_TargetCreatureNetID: targetCreatureNetID = new NetID(reader); break;
                }
            }
        }

        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_Soul_State);
            writer.Put((byte)soulState);

            // Wander data only matters while moving to a nearby point or pausing; in other states
            // it is left out.
            if (soulState == GibSoulState.MovingToNearbyPosition || soulState == GibSoulState.Pausing)
            {
                // A finished timer is not sent, so the receiver's timer stays as it was built.
                if (!timer.IsDone)
                {
                    writer.Put(HeaderByte_Soul_TimerData);
                    writer.Put(timer.TimerData);
                }

                writer.Put(HeaderByte_Soul_OriginalPosition);
                writer.Put(originalPosition);

                writer.Put(HeaderByte_Soul_PreviousPosition);
                writer.Put(previousPosition);

                writer.Put(HeaderByte_Soul_NearbyPosition);
                writer.Put(nearbyPosition);
            }

            if (currentMovementSpeed != 0)
            {
                writer.Put(HeaderByte_Soul_CurrentMovementSpeed);
                writer.Put(currentMovementSpeed);
            }

            // A zero ushort means no target.
            if (targetCreatureNetID.ushortValue > 0)
            {
                writer.Put(HeaderByte_Soul_TargetCreatureNetID);
                targetCreatureNetID.AddBytesToWriter(writer);
            }

            writer.Put(HeaderByte_Soul_END);
        }

        /// <summary>
        /// Assumes gib is a Gib_Soul. Gives the soul its typed struct so it can read soul fields
        /// without casting.
        /// </summary>
        protected override void _ApplyValuesToGib()
        {
            ((Gib_Soul)gib).soulStruct = this;
        }
    }
}
