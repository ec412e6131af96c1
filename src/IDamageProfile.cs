/*
 * Damage data that serialises over LiteNetLib: NewFromReader builds a profile from a
 * NetDataReader, AddBytesToWriter writes one, and getters expose element, knockback, crit and
 * deathstrike.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    public interface IDamageProfile
    {
        IDamageProfile NewFromReader(NetDataReader reader);
        void AddBytesToWriter(NetDataWriter writer);

        Element Element { get; }
        Vector2 Knockback { get; }

        bool IsCrit { get; }
        bool IsDeathstrike { get; }
    }
}
