/*
 * A fixed damage profile for the pinwheel trap. It sets the physical element and a knockback of
 * (5, 2), is never a crit or deathstrike, and carries no data besides its profile ID byte. When it
 * is imported into a DamageBlob, its element replaces the blob's and its knockback adds to the
 * total.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
public struct DamageProfile_PinwheelTrap : IDamageProfile
{

    public static DamageProfileID ProfileID
    {
        get {
            return DamageProfileID.PinwheelTrap;
        }
    }

    public DamageProfile_PinwheelTrap(NetDataReader reader)
    {
        reader.GetByte();//profile ID byte
    }

    public IDamageProfile NewFromReader(NetDataReader reader)
    {
        return new DamageProfile_PinwheelTrap(reader);
    }

    public void AddBytesToWriter(NetDataWriter writer)
    {
        writer.Put((byte)ProfileID);
    }

    public Element Element
    {
        get
        {
            return Database.Global.element_physical;
        }
    }

    public Vector2 Knockback
    {
        get
        {
            return new Vector2(5, 2);
        }
    }

    public bool IsCrit
    {
        get
        {
            return false;
        }
    }

    public bool IsDeathstrike
    {
        get
        {
            return false;
        }
    }
}

}
