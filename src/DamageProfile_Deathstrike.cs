/*
 * Marks a hit as a deathstrike and nothing else; it adds no element or knockback and is not a
 * crit. On the wire it is only its profile ID byte, which the reader constructor consumes and
 * discards.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
public struct DamageProfile_Deathstrike : IDamageProfile
{
    public static DamageProfileID ProfileID
    {
        get {
            return DamageProfileID.Deathstrike;
        }
    }

    public DamageProfile_Deathstrike (NetDataReader reader) {
        reader.GetByte();//the profile byte
    }

    public IDamageProfile NewFromReader(NetDataReader reader)
    {
        return new DamageProfile_Deathstrike(reader);
    }

    public void AddBytesToWriter (NetDataWriter writer){
        writer.Put((byte) ProfileID);
    }

    public Element Element{ get{
        return null;
    }}

    public Vector2 Knockback{ get{
        return Vector2.zero;
    }}

    public bool IsCrit{ get{
        return false;
    }}

    public bool IsDeathstrike{ get{
        return true;
    }}
}

}
