/*
 * Describes a debuff that a hit applies, by ID and duration with two optional extra values, and
 * serializes it. The wire form is the profile ID byte, the debuff ID as a ushort and the duration
 * as a float. Tagged optional values and an ending byte follow. Zero-valued extras are omitted and
 * read back as zero.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2 {
public struct DamageProfile_Debuff : IDamageProfile
{
    public DebuffID debuffID;
    public float    duration;
    public byte     customByteA;
    public uint     customUIntA;

    private const byte HeaderByte_CustomByteA = 1;
    private const byte HeaderByte_CustomUIntA = 2;

    public bool IsValid
    {
        get {
            // A default-constructed profile has debuff ID 0 and counts as invalid; DamageBlob
            // starts with such a profile.
            return debuffID != 0;
        }
    }

    public static DamageProfileID ProfileID
    {
        get {
            return DamageProfileID.Debuff;
        }
    }

    /// <summary>
    /// Poison uses duration 4 and customByteA 4, and stores the full attack power in customUIntA.
    /// </summary>
    public static DamageProfile_Debuff CreateDamageProfileForPoison (uint fullAttackPowerAmount) {
        float duration = 4;
        byte customByteA = 4;
        uint customUIntA = fullAttackPowerAmount;
        return new DamageProfile_Debuff(DebuffID.Poisoned, duration, customByteA, customUIntA);
    }
    
    public DamageProfile_Debuff (DebuffID newDebuffID, float newDuration) {
        debuffID    = newDebuffID;
        duration    = newDuration;
        customByteA = 0;
        customUIntA = 0;
    }

    public DamageProfile_Debuff (DebuffID newDebuffID, float newDuration, byte newCustomByteA, uint newCustomUIntA) {
        debuffID    = newDebuffID;
        duration    = newDuration;
        customByteA = newCustomByteA;
        customUIntA = newCustomUIntA;
    }

    public IDamageProfile NewFromReader(NetDataReader reader)
    {
        return new DamageProfile_Debuff(reader);
    }

    public DamageProfile_Debuff (NetDataReader reader) {
        reader.GetByte();//the profile byte
        // The debuff ID is a ushort on the wire, matching AddBytesToWriter.
        debuffID    = (DebuffID)reader.GetUShort();
        duration    = reader.GetFloat();
        customByteA = 0;
        customUIntA = 0;

        // Unrecognized header bytes are skipped without reading a payload. Reading stops at the
        // ending byte, so later bytes are left for the caller, such as DamageBlob.
        while (reader.AvailableBytes > 0) {
            byte headerByte = reader.GetByte();
            switch (headerByte) {
                case HeaderByte_CustomByteA: {
                    customByteA = reader.GetByte();
                } break;
                
                case HeaderByte_CustomUIntA: {
                    customUIntA = reader.GetUInt();
                } break;
                
                case HeaderByte.EndingByte: {
                    return;
                }
            }
        }
    }

    public void AddBytesToWriter (NetDataWriter writer){
        writer.Put((byte) ProfileID);
        writer.Put((ushort) debuffID);
        writer.Put(duration);

        if (customByteA != 0) {
            writer.Put(HeaderByte_CustomByteA);
            writer.Put(customByteA);
        }
        if (customUIntA != 0) {
            writer.Put(HeaderByte_CustomUIntA);
            writer.Put(customUIntA);
        }
        writer.Put(HeaderByte.EndingByte);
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
        return false;
    }}
}

}
