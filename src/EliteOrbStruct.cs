/*
 * Network state for an elite orb gib. Beyond the base GibStruct data it carries an orbRank byte,
 * written as a tagged record and read back until the end tag, then attached to the EliteOrb on
 * apply.
 */
using System;
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public class EliteOrbStruct : GibStruct
    {
        private const byte HeaderByte_OrbRank = 1;
        private const byte HeaderByte_End = 255;
        protected override bool UsesCustomExtendedData { get { return true; } }

        //non io ivars
        [Header("Elite Orb Struct")]
        [NonSerialized]
        public byte orbRank;

        public EliteOrbStruct(EliteOrb eliteOrb, bool isBeingCreatedFromPrefab, Transform parentCreatureBodyCenterPoint)
        {
            _CONSTRUCTOR_ApplyBaseValuesFromGib(eliteOrb, isBeingCreatedFromPrefab, parentCreatureBodyCenterPoint);
        }

        /// <summary>
        /// Unknown tags are consumed with no value read, and running out of bytes ends the loop
        /// without the end tag.
        /// </summary>
        protected override void _ImportExtraDataFromReader(NetDataReader reader)
        {
            while (reader.AvailableBytes > 0)
            {
                byte header = reader.GetByte();
                switch (header)
                {
                    case HeaderByte_OrbRank:
                        orbRank = reader.GetByte();
                        break;
                    case HeaderByte_End:
                        return;
                }
            }
        }
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            // The layout is three bytes: tag 1, the rank, then 255.
            writer.Put(HeaderByte_OrbRank);
            writer.Put(orbRank);
            writer.Put(HeaderByte_End);
        }
        protected override void _ApplyValuesToGib()
        {
            EliteOrb eliteOrb = (EliteOrb)gib;
            eliteOrb.eliteOrbStruct = this;
        }
    }
}
