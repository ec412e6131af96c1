/*
 * Carries one hit's damage amount, plus the profiles that shape it, and serializes it for the
 * network. ImportDamageProfile appends each profile and folds its element, knockback, crit and
 * deathstrike flags and debuff into the blob's own fields. Those derived fields are not written;
 * on read they are rebuilt by importing the decoded profiles again. The wire format is the amount,
 * then optional header-tagged sections for profiles and elite damage, then an ending byte. The
 * alterant-tracker constructor rolls deathstrike, crit and stun chances and adds weapon and
 * knockback profiles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using LiteNetLib;
using LiteNetLib.Utils;
using Random = UnityEngine.Random;

namespace Tallowmere2 {
[Serializable] public struct DamageBlob {

    /// <summary>
    /// These tags for the optional sections must match between AddBytesToWriter and the reader
    /// constructor.
    /// </summary>
    private const byte HeaderByte_DamageProfiles           = 1;
    private const byte HeaderByte_ExtraDamageAgainstElites = 2;

    public uint    amount;
    public List<IDamageProfile> damageProfiles;
    public ushort  extraDamageAgainstElites;
    /// <summary>
    /// Not serialized; every constructor here sets it to false.
    /// </summary>
    public bool amountIsFromPoisonDebuff;

    [Header("Assigned @ Runtime via Damage Profiles - DO NOT CREATE HEADER BYTES FOR THESE")]
    public Element element;
    public bool isCrit;
    public bool isDeathstrike;
    public Vector2 knockback;
    public bool applyGenericTinyKnockback;
    public DamageProfile_Debuff damageProfile_debuff;
    public InventoryItemID parentWeaponItemID;
    /// <summary>
    /// Set to Time.frameCount when the attacker has a journal, otherwise 0; it is not serialized.
    /// </summary>
    public int attackID;

    public DamageBlob(uint newAmount, InventoryItemID newParentWeaponItemID, Element newElement)
    {
        applyGenericTinyKnockback   = true;
        isCrit                      = false;
        isDeathstrike               = false;
        knockback                   = Vector2.zero;
        damageProfiles              = null;
        amountIsFromPoisonDebuff    = false;
        amount = newAmount;
        // A null element falls back to the global physical element.
        element = newElement ?? Database.Global.element_physical;
        damageProfile_debuff = new DamageProfile_Debuff();
        parentWeaponItemID = newParentWeaponItemID;
        attackID = 0;
        extraDamageAgainstElites = 0;
    }

    public DamageBlob(AlterantTracker alterantTracker, InventoryItemID newParentWeaponItemID, Element newElement)
    {
        applyGenericTinyKnockback   = true;
        isCrit                      = false;
        isDeathstrike               = false;
        knockback                   = Vector2.zero;
        damageProfiles              = null;
        amountIsFromPoisonDebuff    = false;
        parentWeaponItemID          = newParentWeaponItemID;
        attackID                    = 0;

        // Base damage comes from the tracker's random roll, before any crit bonus.
        amount = alterantTracker.RandomDamageForDealingDamage;
         
        element = newElement ?? Database.Global.element_physical;
        damageProfile_debuff = new DamageProfile_Debuff();
        extraDamageAgainstElites = (ushort)alterantTracker.coreAttribute_extraDamageAgainstElites.amount;
        SeedFactory         seedFactory       = Game.Global.seedFactory_generic;
        bool                rolledDeathstrike = false;
        byte deathstrikeChance = alterantTracker.coreAttribute_deathstrikeChance.amount;
        // Deathstrike is rolled first. If it lands, crit, stun and the knockback profile are all
        // skipped, but a weapon profile is still imported.
        if (deathstrikeChance > 0 && seedFactory.LuckyRoll(deathstrikeChance)) {
            ImportDamageProfile(new DamageProfile_Deathstrike());
            rolledDeathstrike = true;
        }
        if (!rolledDeathstrike) {
            byte critChance = alterantTracker.coreAttribute_critChance.amount;
            if (critChance > 0 && seedFactory.LuckyRoll(critChance)) {
                ImportDamageProfile(new DamageProfile_GenericCrit());
                // A crit doubles the roll and then adds flat extra crit damage; for example, 10
                // with 3 extra becomes 23.
                amount *= 2;
                amount += alterantTracker.coreAttribute_extraCritDamage.amount;
            }
            byte chanceToStunOnHit = alterantTracker.coreAttribute_chanceToStunOnHit.amount;
            if (chanceToStunOnHit > 0 && seedFactory.LuckyRoll(chanceToStunOnHit)) {
                // Importing the stun also makes it the blob's debuff; a later debuff profile, such
                // as one from the weapon, would replace it.
                var profile = new DamageProfile_Debuff(DebuffID.Stunned, 1.8f);
                ImportDamageProfile(profile);
            }
        }
        CreatureStruct creature = alterantTracker.alterantUser.ThisCreatureStruct;
        if (creature != null) {
            // The weapon profile is imported after the rolls, so a weapon element overrides the
            // element passed in, and its knockback adds to the total.
            IDamageProfile weaponDamageProfile = creature.creature.CurrentWeapon?.DamageProfile;
            if (weaponDamageProfile != null) {
                ImportDamageProfile(weaponDamageProfile);
            }
            if (creature.HasJournal) {
                attackID = Time.frameCount;
            }
        }
        if (!rolledDeathstrike) {
            KnockbackProfile knockbackProfile = alterantTracker.coreAttribute_knockback.profile;
            if (knockbackProfile) {
                ImportDamageProfile(new DamageProfile_KnockbackProfile(knockbackProfile));
            }
        }
    }

    public ElementID ElementID
    {
        get {
            // The element is tested by Unity's implicit bool, so a missing element reports
            // ElementID.Null.
            return element ? element.id : ElementID.Null;
        }
    }

    public void ImportDamageProfile(IDamageProfile damageProfile)
    {
        if (damageProfiles == null) {
            damageProfiles = new List<IDamageProfile>();
        }
        damageProfiles.Add(damageProfile);

        // Only a non-null element overrides the current one, so the last profile with an element
        // wins. Knockbacks add up, and crit and deathstrike flags are only ever set, never
        // cleared.
        Element e = damageProfile.Element;
        if (e != null) {
            element = e;
        }

        Vector2 profileKnockback = damageProfile.Knockback;
        knockback = knockback.Plus(profileKnockback.x, profileKnockback.y);
        if (damageProfile.IsCrit) {
            isCrit = true;
        }
        if (damageProfile.IsDeathstrike) {
            isDeathstrike = true;
        }
        // Only the most recently imported debuff profile is kept.
        if (damageProfile is DamageProfile_Debuff profile_debuff) {
            damageProfile_debuff = profile_debuff;
        }
    }

    public static DamageBlob empty
    {
        get {
            // Zero damage, item ID 0 and the physical element.
            return new DamageBlob(0, 0, Database.Global.element_physical);
        }
    }

    /// <summary>
    /// Reads the layout written by AddBytesToWriter: the amount first, then tagged sections until
    /// the ending byte or the end of the data.
    /// </summary>
    public DamageBlob (NetDataReader reader) {
        applyGenericTinyKnockback   = true;
        isCrit                      = false;
        isDeathstrike               = false;
        knockback                   = Vector2.zero;
        damageProfiles              = null;
        amountIsFromPoisonDebuff    = false;
        extraDamageAgainstElites    = 0;
        parentWeaponItemID          = InventoryItemID.Null;
        attackID                    = 0;

        Database db = Database.Global;

        amount  = reader.GetUInt();
        // The sender's element is not on the wire, so the blob read here is physical unless an
        // imported profile supplies an element.
        element = db.element_physical;
        damageProfile_debuff = new DamageProfile_Debuff();

        while (reader.AvailableBytes > 0)
        {
            byte headerByte = reader.GetByte();
            switch (headerByte)
            {
                case HeaderByte_DamageProfiles: {
                    byte count = reader.GetByte();
                    if (count > 0) {
                        damageProfiles = new List<IDamageProfile>();
                        for (byte n=0; n<count; ++n) {
                            if (reader.AvailableBytes <= 0) {
                                Debug.LogError("ERROR: DamageBlob ended before reading all damage profiles");
                                return;
                            }
                            // The ID is peeked, not consumed, because each profile's reader
                            // constructor reads its own ID byte first.
                            var profileID    = (DamageProfileID)reader.PeekByte();
                            IDamageProfile dp = db.GetDamageProfile(profileID);
                            // An unknown ID stops reading the whole blob, and profiles already
                            // read stay in place.
                            if (dp == null) {
                                Debug.LogError("ERROR: DamageBlob does not have a damage profile for " + profileID);
                                return;
                            }
                            IDamageProfile damageProfile = dp.NewFromReader(reader);
                            ImportDamageProfile(damageProfile);
                        }
                    }
                } break;

                case HeaderByte_ExtraDamageAgainstElites: {
                    ushort ued_e = reader.GetUShort();
                    extraDamageAgainstElites = ued_e;
                } break;

                case DataWrapper_Client.HeaderByte_Null: {
                } break;
                
                case HeaderByte.EndingByte: {
                    return;
                }

                default: {
                    // An unknown header is logged and skipped without reading any payload, so
                    // reading continues with the next byte.
                    Debug.LogError("ERROR: DamageBlob does not have a header byte for " + headerByte);
                } break;
            }
        }
    }

    public void AddBytesToWriter (NetDataWriter writer) {
        
        writer.Put(amount);

        if (damageProfiles != null && damageProfiles.Count > 0) {
            // The count is cast to a byte, so at most 255 profiles can be read back.
            byte count = (byte)damageProfiles.Count;
            writer.Put(HeaderByte_DamageProfiles);
            writer.Put(count);
            foreach (IDamageProfile damageProfile in damageProfiles) {
                damageProfile.AddBytesToWriter(writer);
            }
        }

        // Zero elite damage is omitted; the reader's default of 0 restores it.
        if (extraDamageAgainstElites > 0) {
            writer.Put(HeaderByte_ExtraDamageAgainstElites);
            writer.Put(extraDamageAgainstElites);
        }

        writer.Put(HeaderByte.EndingByte);
    }
}

}
