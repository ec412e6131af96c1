/*
 * Marks a hit as a critical strike without changing its element or knockback; the damage doubling
 * happens in DamageBlob, not here. It serializes to just its profile ID byte, which the reader
 * constructor consumes and discards.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
public struct DamageProfile_GenericCrit : IDamageProfile
{
    public static DamageProfileID ProfileID
    {
        get {
            return DamageProfileID.GenericCrit;
        }
    }

    public DamageProfile_GenericCrit (NetDataReader reader) {
        reader.GetByte();//the profile byte
    }

    public IDamageProfile NewFromReader(NetDataReader reader)
    {
        return new DamageProfile_GenericCrit(reader);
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
        return true;
    }}

    public bool IsDeathstrike{ get{
        return false;
    }}
}

}
