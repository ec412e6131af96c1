/*
 * Wraps a KnockbackProfile asset so a hit's knockback can be sent over the network as a byte-sized
 * profile ID. On read, the profile is looked up again from the database.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
public struct DamageProfile_KnockbackProfile : IDamageProfile
{
    public KnockbackProfile knockbackProfile;

    private const byte HeaderByte_KnockbackProfileID = 1;

    public static DamageProfileID ProfileID
    {
        get {
            return DamageProfileID.KnockbackProfile;
        }
    }
    
    public DamageProfile_KnockbackProfile (KnockbackProfile newKnockbackProfile) {
        knockbackProfile = newKnockbackProfile;
    }

    /// <summary>
    /// knockbackProfile stays null unless the ID section is present, as when the writer had no
    /// profile. Unknown header bytes are skipped.
    /// </summary>
    public DamageProfile_KnockbackProfile (NetDataReader reader) {
        knockbackProfile = null;
        reader.GetByte();//the profile byte

        while (reader.AvailableBytes > 0) {
            byte headerByte             = reader.GetByte();
            switch (headerByte) {
                case HeaderByte_KnockbackProfileID: {
                    var id           = (KnockbackProfileID)reader.GetByte();
                    knockbackProfile = Database.Global.GetKnockbackProfile(id);
                } break;
                case HeaderByte.EndingByte: {
                    return;
                }
            }
        }
    }

    public IDamageProfile NewFromReader(NetDataReader reader)
    {
        return new DamageProfile_KnockbackProfile(reader);
    }

    public void AddBytesToWriter (NetDataWriter writer){
        writer.Put((byte) ProfileID);
        if (knockbackProfile) {
            writer.Put(HeaderByte_KnockbackProfileID);
            // The profile ID is narrowed to a byte, matching the reader's GetByte.
            writer.Put((byte) knockbackProfile.profileID);
        }
        writer.Put(HeaderByte.EndingByte);
    }

    public Element Element{ get{
        return null;
    }}

    public Vector2 Knockback{ get{
        // A missing profile gives zero knockback through Unity's implicit bool check.
        return knockbackProfile ? knockbackProfile.force : Vector2.zero;
    }}

    public bool IsCrit{ get{
        return false;
    }}

    public bool IsDeathstrike{ get{
        return false;
    }}
}

}
