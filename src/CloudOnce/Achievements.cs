/*
 * Declares a fixed catalogue of achievements as read-only static instances, each built from two
 * identical text arguments, and exposes them three ways: one named property per achievement, the
 * array All, and a private text-keyed dictionary. Everything is built by field initializers, which
 * run in declaration order within the type initializer, so the individual fields must be set
 * before All and the dictionary read them. GetPlatformID is the only method; it looks a key up in
 * the dictionary and returns that instance's ID, or an empty string for a key that is absent. No
 * state changes after initialization, because every field is readonly and nothing reassigns it. A
 * new entry needs a field, a property, an All element and a dictionary pair, all using the same
 * text.
 */
using System.Collections.Generic;
using CloudOnce.Internal;

namespace CloudOnce
{
    /// <summary>
    /// Static class, so there are no instances and no constructor calls. Every member reads state
    /// that the type initializer fixes once, before the first use of any static field. If that
    /// initializer throws, for example on a duplicate dictionary key, each later access to the
    /// class fails with a TypeInitializationException instead of returning partial data.
    /// </summary>
    public static class Achievements
    {
        /// <summary>
        /// Each entry repeats one text value in four places: both constructor arguments, the
        /// matching pair in s_achievementDictionary, and, through the field, the matching element
        /// of All. The dictionary key is the only copy that GetPlatformID compares, so a typo there
        /// makes lookups for that name return an empty string even though the field and property
        /// still work.
        /// </summary>
        private static readonly UnifiedAchievement s_shieldMastery = new UnifiedAchievement(
            "ShieldMastery",
            "ShieldMastery");
        /// <summary>
        /// The OneOff_ entries follow the same two-identical-arguments pattern as ShieldMastery.
        /// Their text is used as it stands, so any renaming has to change every copy together,
        /// including the dictionary key, or lookups by name stop matching.
        /// </summary>
        private static readonly UnifiedAchievement s_oneOff_HealFromLadyT = new UnifiedAchievement(
            "OneOff_HealFromLadyT",
            "OneOff_HealFromLadyT");
        /// <summary>
        /// The digit inside this name is part of the identifier text only. No code in this class
        /// reads it as a count or compares it numerically.
        /// </summary>
        private static readonly UnifiedAchievement s_oneOff_Rescue9Kittens = new UnifiedAchievement(
            "OneOff_Rescue9Kittens",
            "OneOff_Rescue9Kittens");
        /// <summary>
        /// The UnlockWeapon_ block runs through s_unlockWeapon_ArcaneStaff. Some names carry an
        /// element suffix such as _Fire or _Poison and others, like Scythe, have none. The suffixed
        /// and plain forms are separate achievements with separate keys, so UnlockWeapon_Bow and
        /// UnlockWeapon_Bow_Poison never resolve to the same instance.
        /// </summary>
        private static readonly UnifiedAchievement s_unlockWeapon_Axe_Fire = new UnifiedAchievement(
            "UnlockWeapon_Axe_Fire",
            "UnlockWeapon_Axe_Fire");
        private static readonly UnifiedAchievement s_unlockWeapon_Axe_Poison = new UnifiedAchievement(
            "UnlockWeapon_Axe_Poison",
            "UnlockWeapon_Axe_Poison");
        private static readonly UnifiedAchievement s_unlockWeapon_Axe_Lightning = new UnifiedAchievement(
            "UnlockWeapon_Axe_Lightning",
            "UnlockWeapon_Axe_Lightning");
        private static readonly UnifiedAchievement s_unlockWeapon_Axe_Arcane = new UnifiedAchievement(
            "UnlockWeapon_Axe_Arcane",
            "UnlockWeapon_Axe_Arcane");
        /// <summary>
        /// From here the weapon names drop the element suffix. The grouping is by naming only:
        /// nothing in the class links, for example, the Axe entries to one another, and each has
        /// its own dictionary pair.
        /// </summary>
        private static readonly UnifiedAchievement s_unlockWeapon_Scythe = new UnifiedAchievement(
            "UnlockWeapon_Scythe",
            "UnlockWeapon_Scythe");
        private static readonly UnifiedAchievement s_unlockWeapon_Katana = new UnifiedAchievement(
            "UnlockWeapon_Katana",
            "UnlockWeapon_Katana");
        private static readonly UnifiedAchievement s_unlockWeapon_Flail = new UnifiedAchievement(
            "UnlockWeapon_Flail",
            "UnlockWeapon_Flail");
        /// <summary>
        /// UnlockWeapon_Grenades and its _Poison and _Lightning variants are three independent
        /// fields. A lookup must use the full key, because the dictionary does exact matching and a
        /// prefix such as "UnlockWeapon_Grenades" finds only the plain entry.
        /// </summary>
        private static readonly UnifiedAchievement s_unlockWeapon_Grenades = new UnifiedAchievement(
            "UnlockWeapon_Grenades",
            "UnlockWeapon_Grenades");
        private static readonly UnifiedAchievement s_unlockWeapon_Grenades_Poison = new UnifiedAchievement(
            "UnlockWeapon_Grenades_Poison",
            "UnlockWeapon_Grenades_Poison");
        private static readonly UnifiedAchievement s_unlockWeapon_Grenades_Lightning = new UnifiedAchievement(
            "UnlockWeapon_Grenades_Lightning",
            "UnlockWeapon_Grenades_Lightning");
        private static readonly UnifiedAchievement s_unlockWeapon_LightningOrb = new UnifiedAchievement(
            "UnlockWeapon_LightningOrb",
            "UnlockWeapon_LightningOrb");
        private static readonly UnifiedAchievement s_unlockWeapon_StunBomb = new UnifiedAchievement(
            "UnlockWeapon_StunBomb",
            "UnlockWeapon_StunBomb");
        private static readonly UnifiedAchievement s_unlockWeapon_Boomerang = new UnifiedAchievement(
            "UnlockWeapon_Boomerang",
            "UnlockWeapon_Boomerang");
        private static readonly UnifiedAchievement s_unlockWeapon_Boomerang_Poison = new UnifiedAchievement(
            "UnlockWeapon_Boomerang_Poison",
            "UnlockWeapon_Boomerang_Poison");
        private static readonly UnifiedAchievement s_unlockWeapon_Bow = new UnifiedAchievement(
            "UnlockWeapon_Bow",
            "UnlockWeapon_Bow");
        private static readonly UnifiedAchievement s_unlockWeapon_Bow_Poison = new UnifiedAchievement(
            "UnlockWeapon_Bow_Poison",
            "UnlockWeapon_Bow_Poison");
        private static readonly UnifiedAchievement s_unlockWeapon_Bow_Arcane = new UnifiedAchievement(
            "UnlockWeapon_Bow_Arcane",
            "UnlockWeapon_Bow_Arcane");
        /// <summary>
        /// The Ball and Staff weapons that follow are named by element first, as in FireStaff and
        /// PoisonBall, not by the Weapon_Element pattern used for the Axe and Bow. Code that builds
        /// keys by joining parts has to follow the form written here.
        /// </summary>
        private static readonly UnifiedAchievement s_unlockWeapon_Fireball = new UnifiedAchievement(
            "UnlockWeapon_Fireball",
            "UnlockWeapon_Fireball");
        private static readonly UnifiedAchievement s_unlockWeapon_PoisonBall = new UnifiedAchievement(
            "UnlockWeapon_PoisonBall",
            "UnlockWeapon_PoisonBall");
        private static readonly UnifiedAchievement s_unlockWeapon_ArcaneBall = new UnifiedAchievement(
            "UnlockWeapon_ArcaneBall",
            "UnlockWeapon_ArcaneBall");
        private static readonly UnifiedAchievement s_unlockWeapon_FireStaff = new UnifiedAchievement(
            "UnlockWeapon_FireStaff",
            "UnlockWeapon_FireStaff");
        private static readonly UnifiedAchievement s_unlockWeapon_PoisonStaff = new UnifiedAchievement(
            "UnlockWeapon_PoisonStaff",
            "UnlockWeapon_PoisonStaff");
        private static readonly UnifiedAchievement s_unlockWeapon_ArcaneStaff = new UnifiedAchievement(
            "UnlockWeapon_ArcaneStaff",
            "UnlockWeapon_ArcaneStaff");
        /// <summary>
        /// The UnlockCharacter_ entries cover six character names. The character names reappear
        /// later in ReachRoom60_ keys, and those are distinct achievements:
        /// "UnlockCharacter_Bandit" and "ReachRoom60_Bandit" map to different instances.
        /// </summary>
        private static readonly UnifiedAchievement s_unlockCharacter_BushidoGirl = new UnifiedAchievement(
            "UnlockCharacter_BushidoGirl",
            "UnlockCharacter_BushidoGirl");
        private static readonly UnifiedAchievement s_unlockCharacter_Bandit = new UnifiedAchievement(
            "UnlockCharacter_Bandit",
            "UnlockCharacter_Bandit");
        private static readonly UnifiedAchievement s_unlockCharacter_Goatlord = new UnifiedAchievement(
            "UnlockCharacter_Goatlord",
            "UnlockCharacter_Goatlord");
        private static readonly UnifiedAchievement s_unlockCharacter_Outlander = new UnifiedAchievement(
            "UnlockCharacter_Outlander",
            "UnlockCharacter_Outlander");
        private static readonly UnifiedAchievement s_unlockCharacter_Ghoul = new UnifiedAchievement(
            "UnlockCharacter_Ghoul",
            "UnlockCharacter_Ghoul");
        private static readonly UnifiedAchievement s_unlockCharacter_Leaper = new UnifiedAchievement(
            "UnlockCharacter_Leaper",
            "UnlockCharacter_Leaper");
        /// <summary>
        /// The singleplayer block pairs one GameOver_100Deaths entry with ReachRoom entries in
        /// steps of ten, 10 through 60. Each step is its own instance. Nothing here unlocks lower
        /// steps when a higher one is reached; any such ordering would have to come from the
        /// caller.
        /// </summary>
        private static readonly UnifiedAchievement s_gameOver_100Deaths_Singleplayer = new UnifiedAchievement(
            "GameOver_100Deaths_Singleplayer",
            "GameOver_100Deaths_Singleplayer");
        /// <summary>
        /// The room numbers 10, 20, 30, 40, 50 and 60 exist only inside the key text. Because the
        /// dictionary matches exact strings, "ReachRoom10_Singleplayer" and "ReachRoom10_CouchCoop"
        /// are unrelated keys and do not fall back to one another.
        /// </summary>
        private static readonly UnifiedAchievement s_reachRoom10_Singleplayer = new UnifiedAchievement(
            "ReachRoom10_Singleplayer",
            "ReachRoom10_Singleplayer");
        private static readonly UnifiedAchievement s_reachRoom20_Singleplayer = new UnifiedAchievement(
            "ReachRoom20_Singleplayer",
            "ReachRoom20_Singleplayer");
        private static readonly UnifiedAchievement s_reachRoom30_Singleplayer = new UnifiedAchievement(
            "ReachRoom30_Singleplayer",
            "ReachRoom30_Singleplayer");
        private static readonly UnifiedAchievement s_reachRoom40_Singleplayer = new UnifiedAchievement(
            "ReachRoom40_Singleplayer",
            "ReachRoom40_Singleplayer");
        private static readonly UnifiedAchievement s_reachRoom50_Singleplayer = new UnifiedAchievement(
            "ReachRoom50_Singleplayer",
            "ReachRoom50_Singleplayer");
        private static readonly UnifiedAchievement s_reachRoom60_Singleplayer = new UnifiedAchievement(
            "ReachRoom60_Singleplayer",
            "ReachRoom60_Singleplayer");
        /// <summary>
        /// The CouchCoop block repeats the singleplayer layout and adds RevivePlayers_CouchCoop in
        /// front. The mode suffix must be written exactly, since the default string comparer of the
        /// dictionary is case-sensitive and "_Couchcoop" would not match.
        /// </summary>
        private static readonly UnifiedAchievement s_revivePlayers_CouchCoop = new UnifiedAchievement(
            "RevivePlayers_CouchCoop",
            "RevivePlayers_CouchCoop");
        private static readonly UnifiedAchievement s_gameOver_100Deaths_CouchCoop = new UnifiedAchievement(
            "GameOver_100Deaths_CouchCoop",
            "GameOver_100Deaths_CouchCoop");
        private static readonly UnifiedAchievement s_reachRoom10_CouchCoop = new UnifiedAchievement(
            "ReachRoom10_CouchCoop",
            "ReachRoom10_CouchCoop");
        private static readonly UnifiedAchievement s_reachRoom20_CouchCoop = new UnifiedAchievement(
            "ReachRoom20_CouchCoop",
            "ReachRoom20_CouchCoop");
        private static readonly UnifiedAchievement s_reachRoom30_CouchCoop = new UnifiedAchievement(
            "ReachRoom30_CouchCoop",
            "ReachRoom30_CouchCoop");
        private static readonly UnifiedAchievement s_reachRoom40_CouchCoop = new UnifiedAchievement(
            "ReachRoom40_CouchCoop",
            "ReachRoom40_CouchCoop");
        private static readonly UnifiedAchievement s_reachRoom50_CouchCoop = new UnifiedAchievement(
            "ReachRoom50_CouchCoop",
            "ReachRoom50_CouchCoop");
        private static readonly UnifiedAchievement s_reachRoom60_CouchCoop = new UnifiedAchievement(
            "ReachRoom60_CouchCoop",
            "ReachRoom60_CouchCoop");
        /// <summary>
        /// The online block mixes two suffixes. The revive entries end in "_Online" while the
        /// GameOver and ReachRoom entries end in "_OnlineCoop". Code that builds keys from a mode
        /// name has to use the matching suffix per entry, or GetPlatformID returns an empty string.
        /// </summary>
        private static readonly UnifiedAchievement s_revivePlayers_Online = new UnifiedAchievement(
            "RevivePlayers_Online",
            "RevivePlayers_Online");
        /// <summary>
        /// BeRevived_Online has no CouchCoop or Singleplayer counterpart among the fields, so a key
        /// built for another mode has no entry to match.
        /// </summary>
        private static readonly UnifiedAchievement s_beRevived_Online = new UnifiedAchievement(
            "BeRevived_Online",
            "BeRevived_Online");
        private static readonly UnifiedAchievement s_gameOver_100Deaths_OnlineCoop = new UnifiedAchievement(
            "GameOver_100Deaths_OnlineCoop",
            "GameOver_100Deaths_OnlineCoop");
        private static readonly UnifiedAchievement s_reachRoom10_OnlineCoop = new UnifiedAchievement(
            "ReachRoom10_OnlineCoop",
            "ReachRoom10_OnlineCoop");
        private static readonly UnifiedAchievement s_reachRoom20_OnlineCoop = new UnifiedAchievement(
            "ReachRoom20_OnlineCoop",
            "ReachRoom20_OnlineCoop");
        private static readonly UnifiedAchievement s_reachRoom30_OnlineCoop = new UnifiedAchievement(
            "ReachRoom30_OnlineCoop",
            "ReachRoom30_OnlineCoop");
        private static readonly UnifiedAchievement s_reachRoom40_OnlineCoop = new UnifiedAchievement(
            "ReachRoom40_OnlineCoop",
            "ReachRoom40_OnlineCoop");
        private static readonly UnifiedAchievement s_reachRoom50_OnlineCoop = new UnifiedAchievement(
            "ReachRoom50_OnlineCoop",
            "ReachRoom50_OnlineCoop");
        private static readonly UnifiedAchievement s_reachRoom60_OnlineCoop = new UnifiedAchievement(
            "ReachRoom60_OnlineCoop",
            "ReachRoom60_OnlineCoop");
        /// <summary>
        /// The AcquireLoot_ rarity entries run from 4 to 7 for Weapon and then Shield. There are no
        /// entries below 4, so a key built for rarity 3 would find nothing and GetPlatformID would
        /// return an empty string for it.
        /// </summary>
        private static readonly UnifiedAchievement s_acquireLoot_Weapon_Rarity4 = new UnifiedAchievement(
            "AcquireLoot_Weapon_Rarity4",
            "AcquireLoot_Weapon_Rarity4");
        private static readonly UnifiedAchievement s_acquireLoot_Weapon_Rarity5 = new UnifiedAchievement(
            "AcquireLoot_Weapon_Rarity5",
            "AcquireLoot_Weapon_Rarity5");
        private static readonly UnifiedAchievement s_acquireLoot_Weapon_Rarity6 = new UnifiedAchievement(
            "AcquireLoot_Weapon_Rarity6",
            "AcquireLoot_Weapon_Rarity6");
        private static readonly UnifiedAchievement s_acquireLoot_Weapon_Rarity7 = new UnifiedAchievement(
            "AcquireLoot_Weapon_Rarity7",
            "AcquireLoot_Weapon_Rarity7");
        /// <summary>
        /// The Shield rarity entries mirror the Weapon ones one for one. The dictionary holds them
        /// as separate keys, so a weapon and a shield of equal rarity resolve to different
        /// instances.
        /// </summary>
        private static readonly UnifiedAchievement s_acquireLoot_Shield_Rarity4 = new UnifiedAchievement(
            "AcquireLoot_Shield_Rarity4",
            "AcquireLoot_Shield_Rarity4");
        private static readonly UnifiedAchievement s_acquireLoot_Shield_Rarity5 = new UnifiedAchievement(
            "AcquireLoot_Shield_Rarity5",
            "AcquireLoot_Shield_Rarity5");
        private static readonly UnifiedAchievement s_acquireLoot_Shield_Rarity6 = new UnifiedAchievement(
            "AcquireLoot_Shield_Rarity6",
            "AcquireLoot_Shield_Rarity6");
        private static readonly UnifiedAchievement s_acquireLoot_Shield_Rarity7 = new UnifiedAchievement(
            "AcquireLoot_Shield_Rarity7",
            "AcquireLoot_Shield_Rarity7");
        /// <summary>
        /// The ItemTier entries run from 2 to 5 for Weapon and then Shield. This range does not
        /// line up with the rarity range, so the two numbers cannot be swapped when building a key:
        /// "AcquireLoot_Weapon_ItemTier6" has no entry.
        /// </summary>
        private static readonly UnifiedAchievement s_acquireLoot_Weapon_ItemTier2 = new UnifiedAchievement(
            "AcquireLoot_Weapon_ItemTier2",
            "AcquireLoot_Weapon_ItemTier2");
        private static readonly UnifiedAchievement s_acquireLoot_Weapon_ItemTier3 = new UnifiedAchievement(
            "AcquireLoot_Weapon_ItemTier3",
            "AcquireLoot_Weapon_ItemTier3");
        private static readonly UnifiedAchievement s_acquireLoot_Weapon_ItemTier4 = new UnifiedAchievement(
            "AcquireLoot_Weapon_ItemTier4",
            "AcquireLoot_Weapon_ItemTier4");
        private static readonly UnifiedAchievement s_acquireLoot_Weapon_ItemTier5 = new UnifiedAchievement(
            "AcquireLoot_Weapon_ItemTier5",
            "AcquireLoot_Weapon_ItemTier5");
        private static readonly UnifiedAchievement s_acquireLoot_Shield_ItemTier2 = new UnifiedAchievement(
            "AcquireLoot_Shield_ItemTier2",
            "AcquireLoot_Shield_ItemTier2");
        private static readonly UnifiedAchievement s_acquireLoot_Shield_ItemTier3 = new UnifiedAchievement(
            "AcquireLoot_Shield_ItemTier3",
            "AcquireLoot_Shield_ItemTier3");
        private static readonly UnifiedAchievement s_acquireLoot_Shield_ItemTier4 = new UnifiedAchievement(
            "AcquireLoot_Shield_ItemTier4",
            "AcquireLoot_Shield_ItemTier4");
        private static readonly UnifiedAchievement s_acquireLoot_Shield_ItemTier5 = new UnifiedAchievement(
            "AcquireLoot_Shield_ItemTier5",
            "AcquireLoot_Shield_ItemTier5");
        /// <summary>
        /// The Suicide_ entries name four weapons. Only these four appear, so a key built from
        /// another weapon name misses and gets an empty string from GetPlatformID.
        /// </summary>
        private static readonly UnifiedAchievement s_suicide_Grenade = new UnifiedAchievement(
            "Suicide_Grenade",
            "Suicide_Grenade");
        private static readonly UnifiedAchievement s_suicide_Fireball = new UnifiedAchievement(
            "Suicide_Fireball",
            "Suicide_Fireball");
        private static readonly UnifiedAchievement s_suicide_StunBomb = new UnifiedAchievement(
            "Suicide_StunBomb",
            "Suicide_StunBomb");
        private static readonly UnifiedAchievement s_suicide_LightningOrb = new UnifiedAchievement(
            "Suicide_LightningOrb",
            "Suicide_LightningOrb");
        /// <summary>
        /// GenericKill_Key and GameOver_1000Deaths carry no mode suffix, unlike the
        /// GameOver_100Deaths entries. Their keys must be used without one, because
        /// "GameOver_1000Deaths_Singleplayer" is not in the dictionary.
        /// </summary>
        private static readonly UnifiedAchievement s_genericKill_Key = new UnifiedAchievement(
            "GenericKill_Key",
            "GenericKill_Key");
        private static readonly UnifiedAchievement s_gameOver_1000Deaths = new UnifiedAchievement(
            "GameOver_1000Deaths",
            "GameOver_1000Deaths");
        /// <summary>
        /// The per-character ReachRoom60_ entries run to s_reachRoom60_Leaper. They are separate
        /// from the per-mode ReachRoom60_ entries, and the list includes names, such as Catbeast
        /// and Knight, that have no UnlockCharacter_ field.
        /// </summary>
        private static readonly UnifiedAchievement s_reachRoom60_Catbeast = new UnifiedAchievement(
            "ReachRoom60_Catbeast",
            "ReachRoom60_Catbeast");
        private static readonly UnifiedAchievement s_reachRoom60_Bandit = new UnifiedAchievement(
            "ReachRoom60_Bandit",
            "ReachRoom60_Bandit");
        private static readonly UnifiedAchievement s_reachRoom60_BushidoGirl = new UnifiedAchievement(
            "ReachRoom60_BushidoGirl",
            "ReachRoom60_BushidoGirl");
        private static readonly UnifiedAchievement s_reachRoom60_Ghoul = new UnifiedAchievement(
            "ReachRoom60_Ghoul",
            "ReachRoom60_Ghoul");
        private static readonly UnifiedAchievement s_reachRoom60_Goatlord = new UnifiedAchievement(
            "ReachRoom60_Goatlord",
            "ReachRoom60_Goatlord");
        private static readonly UnifiedAchievement s_reachRoom60_Outlander = new UnifiedAchievement(
            "ReachRoom60_Outlander",
            "ReachRoom60_Outlander");
        private static readonly UnifiedAchievement s_reachRoom60_CrescentWarrior = new UnifiedAchievement(
            "ReachRoom60_CrescentWarrior",
            "ReachRoom60_CrescentWarrior");
        private static readonly UnifiedAchievement s_reachRoom60_RedMage = new UnifiedAchievement(
            "ReachRoom60_RedMage",
            "ReachRoom60_RedMage");
        private static readonly UnifiedAchievement s_reachRoom60_Knight = new UnifiedAchievement(
            "ReachRoom60_Knight",
            "ReachRoom60_Knight");
        private static readonly UnifiedAchievement s_reachRoom60_Leaper = new UnifiedAchievement(
            "ReachRoom60_Leaper",
            "ReachRoom60_Leaper");
        /// <summary>
        /// This is the last achievement field. It must stay above All and s_achievementDictionary.
        /// Those initializers read the fields by value, and any field declared after them would
        /// still be null when they ran, leaving a null element in All and a null value in the
        /// dictionary.
        /// </summary>
        private static readonly UnifiedAchievement s_oneOff_PrideAndAccomplishment = new UnifiedAchievement(
            "OneOff_PrideAndAccomplishment",
            "OneOff_PrideAndAccomplishment");

        /// <summary>
        /// Each property returns the stored reference and has no setter, so every call hands back
        /// the same instance built at type initialization. There are 89 properties, one per field,
        /// in the same order as the fields.
        /// </summary>
        public static UnifiedAchievement ShieldMastery { get { return s_shieldMastery; } }
        public static UnifiedAchievement OneOff_HealFromLadyT { get { return s_oneOff_HealFromLadyT; } }
        public static UnifiedAchievement OneOff_Rescue9Kittens { get { return s_oneOff_Rescue9Kittens; } }
        /// <summary>
        /// The property names match the field names with the s_ prefix dropped and the first letter
        /// raised to upper case. They also match the dictionary keys exactly, so the property name
        /// can be used as the text for GetPlatformID.
        /// </summary>
        public static UnifiedAchievement UnlockWeapon_Axe_Fire { get { return s_unlockWeapon_Axe_Fire; } }
        public static UnifiedAchievement UnlockWeapon_Axe_Poison { get { return s_unlockWeapon_Axe_Poison; } }
        public static UnifiedAchievement UnlockWeapon_Axe_Lightning { get { return s_unlockWeapon_Axe_Lightning; } }
        public static UnifiedAchievement UnlockWeapon_Axe_Arcane { get { return s_unlockWeapon_Axe_Arcane; } }
        public static UnifiedAchievement UnlockWeapon_Scythe { get { return s_unlockWeapon_Scythe; } }
        public static UnifiedAchievement UnlockWeapon_Katana { get { return s_unlockWeapon_Katana; } }
        public static UnifiedAchievement UnlockWeapon_Flail { get { return s_unlockWeapon_Flail; } }
        public static UnifiedAchievement UnlockWeapon_Grenades { get { return s_unlockWeapon_Grenades; } }
        public static UnifiedAchievement UnlockWeapon_Grenades_Poison { get { return s_unlockWeapon_Grenades_Poison; } }
        public static UnifiedAchievement UnlockWeapon_Grenades_Lightning { get { return s_unlockWeapon_Grenades_Lightning; } }
        public static UnifiedAchievement UnlockWeapon_LightningOrb { get { return s_unlockWeapon_LightningOrb; } }
        public static UnifiedAchievement UnlockWeapon_StunBomb { get { return s_unlockWeapon_StunBomb; } }
        public static UnifiedAchievement UnlockWeapon_Boomerang { get { return s_unlockWeapon_Boomerang; } }
        public static UnifiedAchievement UnlockWeapon_Boomerang_Poison { get { return s_unlockWeapon_Boomerang_Poison; } }
        public static UnifiedAchievement UnlockWeapon_Bow { get { return s_unlockWeapon_Bow; } }
        public static UnifiedAchievement UnlockWeapon_Bow_Poison { get { return s_unlockWeapon_Bow_Poison; } }
        public static UnifiedAchievement UnlockWeapon_Bow_Arcane { get { return s_unlockWeapon_Bow_Arcane; } }
        public static UnifiedAchievement UnlockWeapon_Fireball { get { return s_unlockWeapon_Fireball; } }
        public static UnifiedAchievement UnlockWeapon_PoisonBall { get { return s_unlockWeapon_PoisonBall; } }
        public static UnifiedAchievement UnlockWeapon_ArcaneBall { get { return s_unlockWeapon_ArcaneBall; } }
        public static UnifiedAchievement UnlockWeapon_FireStaff { get { return s_unlockWeapon_FireStaff; } }
        public static UnifiedAchievement UnlockWeapon_PoisonStaff { get { return s_unlockWeapon_PoisonStaff; } }
        public static UnifiedAchievement UnlockWeapon_ArcaneStaff { get { return s_unlockWeapon_ArcaneStaff; } }
        /// <summary>
        /// Each character property exposes the same instance that All and the dictionary hold. A
        /// reference-equality check between the property value and the dictionary value for
        /// "UnlockCharacter_Bandit" is therefore true.
        /// </summary>
        public static UnifiedAchievement UnlockCharacter_BushidoGirl { get { return s_unlockCharacter_BushidoGirl; } }
        public static UnifiedAchievement UnlockCharacter_Bandit { get { return s_unlockCharacter_Bandit; } }
        public static UnifiedAchievement UnlockCharacter_Goatlord { get { return s_unlockCharacter_Goatlord; } }
        public static UnifiedAchievement UnlockCharacter_Outlander { get { return s_unlockCharacter_Outlander; } }
        public static UnifiedAchievement UnlockCharacter_Ghoul { get { return s_unlockCharacter_Ghoul; } }
        public static UnifiedAchievement UnlockCharacter_Leaper { get { return s_unlockCharacter_Leaper; } }
        /// <summary>
        /// The per-mode progression properties are not grouped into any structure. Callers that
        /// choose between Singleplayer, CouchCoop and OnlineCoop do so by picking a property or by
        /// building the key text.
        /// </summary>
        public static UnifiedAchievement GameOver_100Deaths_Singleplayer { get { return s_gameOver_100Deaths_Singleplayer; } }
        public static UnifiedAchievement ReachRoom10_Singleplayer { get { return s_reachRoom10_Singleplayer; } }
        public static UnifiedAchievement ReachRoom20_Singleplayer { get { return s_reachRoom20_Singleplayer; } }
        public static UnifiedAchievement ReachRoom30_Singleplayer { get { return s_reachRoom30_Singleplayer; } }
        public static UnifiedAchievement ReachRoom40_Singleplayer { get { return s_reachRoom40_Singleplayer; } }
        public static UnifiedAchievement ReachRoom50_Singleplayer { get { return s_reachRoom50_Singleplayer; } }
        public static UnifiedAchievement ReachRoom60_Singleplayer { get { return s_reachRoom60_Singleplayer; } }
        public static UnifiedAchievement RevivePlayers_CouchCoop { get { return s_revivePlayers_CouchCoop; } }
        public static UnifiedAchievement GameOver_100Deaths_CouchCoop { get { return s_gameOver_100Deaths_CouchCoop; } }
        public static UnifiedAchievement ReachRoom10_CouchCoop { get { return s_reachRoom10_CouchCoop; } }
        public static UnifiedAchievement ReachRoom20_CouchCoop { get { return s_reachRoom20_CouchCoop; } }
        public static UnifiedAchievement ReachRoom30_CouchCoop { get { return s_reachRoom30_CouchCoop; } }
        public static UnifiedAchievement ReachRoom40_CouchCoop { get { return s_reachRoom40_CouchCoop; } }
        public static UnifiedAchievement ReachRoom50_CouchCoop { get { return s_reachRoom50_CouchCoop; } }
        public static UnifiedAchievement ReachRoom60_CouchCoop { get { return s_reachRoom60_CouchCoop; } }
        public static UnifiedAchievement RevivePlayers_Online { get { return s_revivePlayers_Online; } }
        public static UnifiedAchievement BeRevived_Online { get { return s_beRevived_Online; } }
        public static UnifiedAchievement GameOver_100Deaths_OnlineCoop { get { return s_gameOver_100Deaths_OnlineCoop; } }
        public static UnifiedAchievement ReachRoom10_OnlineCoop { get { return s_reachRoom10_OnlineCoop; } }
        public static UnifiedAchievement ReachRoom20_OnlineCoop { get { return s_reachRoom20_OnlineCoop; } }
        public static UnifiedAchievement ReachRoom30_OnlineCoop { get { return s_reachRoom30_OnlineCoop; } }
        public static UnifiedAchievement ReachRoom40_OnlineCoop { get { return s_reachRoom40_OnlineCoop; } }
        public static UnifiedAchievement ReachRoom50_OnlineCoop { get { return s_reachRoom50_OnlineCoop; } }
        public static UnifiedAchievement ReachRoom60_OnlineCoop { get { return s_reachRoom60_OnlineCoop; } }
        /// <summary>
        /// The loot properties give direct access without a string lookup, which skips the
        /// empty-string fallback that GetPlatformID applies to unknown keys.
        /// </summary>
        public static UnifiedAchievement AcquireLoot_Weapon_Rarity4 { get { return s_acquireLoot_Weapon_Rarity4; } }
        public static UnifiedAchievement AcquireLoot_Weapon_Rarity5 { get { return s_acquireLoot_Weapon_Rarity5; } }
        public static UnifiedAchievement AcquireLoot_Weapon_Rarity6 { get { return s_acquireLoot_Weapon_Rarity6; } }
        public static UnifiedAchievement AcquireLoot_Weapon_Rarity7 { get { return s_acquireLoot_Weapon_Rarity7; } }
        public static UnifiedAchievement AcquireLoot_Shield_Rarity4 { get { return s_acquireLoot_Shield_Rarity4; } }
        public static UnifiedAchievement AcquireLoot_Shield_Rarity5 { get { return s_acquireLoot_Shield_Rarity5; } }
        public static UnifiedAchievement AcquireLoot_Shield_Rarity6 { get { return s_acquireLoot_Shield_Rarity6; } }
        public static UnifiedAchievement AcquireLoot_Shield_Rarity7 { get { return s_acquireLoot_Shield_Rarity7; } }
        public static UnifiedAchievement AcquireLoot_Weapon_ItemTier2 { get { return s_acquireLoot_Weapon_ItemTier2; } }
        public static UnifiedAchievement AcquireLoot_Weapon_ItemTier3 { get { return s_acquireLoot_Weapon_ItemTier3; } }
        public static UnifiedAchievement AcquireLoot_Weapon_ItemTier4 { get { return s_acquireLoot_Weapon_ItemTier4; } }
        public static UnifiedAchievement AcquireLoot_Weapon_ItemTier5 { get { return s_acquireLoot_Weapon_ItemTier5; } }
        public static UnifiedAchievement AcquireLoot_Shield_ItemTier2 { get { return s_acquireLoot_Shield_ItemTier2; } }
        public static UnifiedAchievement AcquireLoot_Shield_ItemTier3 { get { return s_acquireLoot_Shield_ItemTier3; } }
        public static UnifiedAchievement AcquireLoot_Shield_ItemTier4 { get { return s_acquireLoot_Shield_ItemTier4; } }
        public static UnifiedAchievement AcquireLoot_Shield_ItemTier5 { get { return s_acquireLoot_Shield_ItemTier5; } }
        /// <summary>
        /// The remaining properties through OneOff_PrideAndAccomplishment follow the same
        /// pass-through pattern. Adding an achievement means adding a property here in addition to
        /// the field, the All element and the dictionary pair.
        /// </summary>
        public static UnifiedAchievement Suicide_Grenade { get { return s_suicide_Grenade; } }
        public static UnifiedAchievement Suicide_Fireball { get { return s_suicide_Fireball; } }
        public static UnifiedAchievement Suicide_StunBomb { get { return s_suicide_StunBomb; } }
        public static UnifiedAchievement Suicide_LightningOrb { get { return s_suicide_LightningOrb; } }
        public static UnifiedAchievement GenericKill_Key { get { return s_genericKill_Key; } }
        public static UnifiedAchievement GameOver_1000Deaths { get { return s_gameOver_1000Deaths; } }
        public static UnifiedAchievement ReachRoom60_Catbeast { get { return s_reachRoom60_Catbeast; } }
        public static UnifiedAchievement ReachRoom60_Bandit { get { return s_reachRoom60_Bandit; } }
        public static UnifiedAchievement ReachRoom60_BushidoGirl { get { return s_reachRoom60_BushidoGirl; } }
        public static UnifiedAchievement ReachRoom60_Ghoul { get { return s_reachRoom60_Ghoul; } }
        public static UnifiedAchievement ReachRoom60_Goatlord { get { return s_reachRoom60_Goatlord; } }
        public static UnifiedAchievement ReachRoom60_Outlander { get { return s_reachRoom60_Outlander; } }
        public static UnifiedAchievement ReachRoom60_CrescentWarrior { get { return s_reachRoom60_CrescentWarrior; } }
        public static UnifiedAchievement ReachRoom60_RedMage { get { return s_reachRoom60_RedMage; } }
        public static UnifiedAchievement ReachRoom60_Knight { get { return s_reachRoom60_Knight; } }
        public static UnifiedAchievement ReachRoom60_Leaper { get { return s_reachRoom60_Leaper; } }
        /// <summary>
        /// This is the last property. It is declared after All in neither order nor dependency
        /// terms: properties are evaluated at call time, so their position relative to the
        /// initializers does not matter, unlike the fields.
        /// </summary>
        public static UnifiedAchievement OneOff_PrideAndAccomplishment { get { return s_oneOff_PrideAndAccomplishment; } }

        /// <summary>
        /// All lists the 89 fields in declaration order, so iterating it gives ShieldMastery first
        /// and OneOff_PrideAndAccomplishment last. The field reference is readonly, but the array
        /// it holds is an ordinary array. An entry missing here is still reachable through its
        /// property and the dictionary, but not by iteration.
        /// </summary>
        public static readonly UnifiedAchievement[] All =
        {
            s_shieldMastery,
            s_oneOff_HealFromLadyT,
            s_oneOff_Rescue9Kittens,
            s_unlockWeapon_Axe_Fire,
            s_unlockWeapon_Axe_Poison,
            s_unlockWeapon_Axe_Lightning,
            s_unlockWeapon_Axe_Arcane,
            s_unlockWeapon_Scythe,
            s_unlockWeapon_Katana,
            s_unlockWeapon_Flail,
            s_unlockWeapon_Grenades,
            s_unlockWeapon_Grenades_Poison,
            s_unlockWeapon_Grenades_Lightning,
            s_unlockWeapon_LightningOrb,
            s_unlockWeapon_StunBomb,
            s_unlockWeapon_Boomerang,
            s_unlockWeapon_Boomerang_Poison,
            s_unlockWeapon_Bow,
            s_unlockWeapon_Bow_Poison,
            s_unlockWeapon_Bow_Arcane,
            s_unlockWeapon_Fireball,
            s_unlockWeapon_PoisonBall,
            s_unlockWeapon_ArcaneBall,
            s_unlockWeapon_FireStaff,
            s_unlockWeapon_PoisonStaff,
            s_unlockWeapon_ArcaneStaff,
            s_unlockCharacter_BushidoGirl,
            s_unlockCharacter_Bandit,
            s_unlockCharacter_Goatlord,
            s_unlockCharacter_Outlander,
            s_unlockCharacter_Ghoul,
            s_unlockCharacter_Leaper,
            s_gameOver_100Deaths_Singleplayer,
            s_reachRoom10_Singleplayer,
            s_reachRoom20_Singleplayer,
            s_reachRoom30_Singleplayer,
            s_reachRoom40_Singleplayer,
            s_reachRoom50_Singleplayer,
            s_reachRoom60_Singleplayer,
            s_revivePlayers_CouchCoop,
            s_gameOver_100Deaths_CouchCoop,
            s_reachRoom10_CouchCoop,
            s_reachRoom20_CouchCoop,
            s_reachRoom30_CouchCoop,
            s_reachRoom40_CouchCoop,
            s_reachRoom50_CouchCoop,
            s_reachRoom60_CouchCoop,
            s_revivePlayers_Online,
            s_beRevived_Online,
            s_gameOver_100Deaths_OnlineCoop,
            s_reachRoom10_OnlineCoop,
            s_reachRoom20_OnlineCoop,
            s_reachRoom30_OnlineCoop,
            s_reachRoom40_OnlineCoop,
            s_reachRoom50_OnlineCoop,
            s_reachRoom60_OnlineCoop,
            s_acquireLoot_Weapon_Rarity4,
            s_acquireLoot_Weapon_Rarity5,
            s_acquireLoot_Weapon_Rarity6,
            s_acquireLoot_Weapon_Rarity7,
            s_acquireLoot_Shield_Rarity4,
            s_acquireLoot_Shield_Rarity5,
            s_acquireLoot_Shield_Rarity6,
            s_acquireLoot_Shield_Rarity7,
            s_acquireLoot_Weapon_ItemTier2,
            s_acquireLoot_Weapon_ItemTier3,
            s_acquireLoot_Weapon_ItemTier4,
            s_acquireLoot_Weapon_ItemTier5,
            s_acquireLoot_Shield_ItemTier2,
            s_acquireLoot_Shield_ItemTier3,
            s_acquireLoot_Shield_ItemTier4,
            s_acquireLoot_Shield_ItemTier5,
            s_suicide_Grenade,
            s_suicide_Fireball,
            s_suicide_StunBomb,
            s_suicide_LightningOrb,
            s_genericKill_Key,
            s_gameOver_1000Deaths,
            s_reachRoom60_Catbeast,
            s_reachRoom60_Bandit,
            s_reachRoom60_BushidoGirl,
            s_reachRoom60_Ghoul,
            s_reachRoom60_Goatlord,
            s_reachRoom60_Outlander,
            s_reachRoom60_CrescentWarrior,
            s_reachRoom60_RedMage,
            s_reachRoom60_Knight,
            s_reachRoom60_Leaper,
            s_oneOff_PrideAndAccomplishment,
        };

        /// <summary>
        /// The dictionary maps key text to instance and is what GetPlatformID searches. It is built
        /// with a collection initializer, which calls Add for each pair, so a repeated key throws
        /// during type initialization. It uses the default string comparer, which matches
        /// case-sensitively and by exact characters. It holds the same 89 entries as All.
        /// </summary>
        private static readonly Dictionary<string, UnifiedAchievement> s_achievementDictionary =
            new Dictionary<string, UnifiedAchievement>
            {
                { "ShieldMastery", s_shieldMastery },
                { "OneOff_HealFromLadyT", s_oneOff_HealFromLadyT },
                { "OneOff_Rescue9Kittens", s_oneOff_Rescue9Kittens },
                { "UnlockWeapon_Axe_Fire", s_unlockWeapon_Axe_Fire },
                { "UnlockWeapon_Axe_Poison", s_unlockWeapon_Axe_Poison },
                { "UnlockWeapon_Axe_Lightning", s_unlockWeapon_Axe_Lightning },
                { "UnlockWeapon_Axe_Arcane", s_unlockWeapon_Axe_Arcane },
                { "UnlockWeapon_Scythe", s_unlockWeapon_Scythe },
                { "UnlockWeapon_Katana", s_unlockWeapon_Katana },
                { "UnlockWeapon_Flail", s_unlockWeapon_Flail },
                { "UnlockWeapon_Grenades", s_unlockWeapon_Grenades },
                { "UnlockWeapon_Grenades_Poison", s_unlockWeapon_Grenades_Poison },
                { "UnlockWeapon_Grenades_Lightning", s_unlockWeapon_Grenades_Lightning },
                { "UnlockWeapon_LightningOrb", s_unlockWeapon_LightningOrb },
                { "UnlockWeapon_StunBomb", s_unlockWeapon_StunBomb },
                { "UnlockWeapon_Boomerang", s_unlockWeapon_Boomerang },
                { "UnlockWeapon_Boomerang_Poison", s_unlockWeapon_Boomerang_Poison },
                { "UnlockWeapon_Bow", s_unlockWeapon_Bow },
                { "UnlockWeapon_Bow_Poison", s_unlockWeapon_Bow_Poison },
                { "UnlockWeapon_Bow_Arcane", s_unlockWeapon_Bow_Arcane },
                { "UnlockWeapon_Fireball", s_unlockWeapon_Fireball },
                { "UnlockWeapon_PoisonBall", s_unlockWeapon_PoisonBall },
                { "UnlockWeapon_ArcaneBall", s_unlockWeapon_ArcaneBall },
                { "UnlockWeapon_FireStaff", s_unlockWeapon_FireStaff },
                { "UnlockWeapon_PoisonStaff", s_unlockWeapon_PoisonStaff },
                { "UnlockWeapon_ArcaneStaff", s_unlockWeapon_ArcaneStaff },
                { "UnlockCharacter_BushidoGirl", s_unlockCharacter_BushidoGirl },
                { "UnlockCharacter_Bandit", s_unlockCharacter_Bandit },
                { "UnlockCharacter_Goatlord", s_unlockCharacter_Goatlord },
                { "UnlockCharacter_Outlander", s_unlockCharacter_Outlander },
                { "UnlockCharacter_Ghoul", s_unlockCharacter_Ghoul },
                { "UnlockCharacter_Leaper", s_unlockCharacter_Leaper },
                { "GameOver_100Deaths_Singleplayer", s_gameOver_100Deaths_Singleplayer },
                { "ReachRoom10_Singleplayer", s_reachRoom10_Singleplayer },
                { "ReachRoom20_Singleplayer", s_reachRoom20_Singleplayer },
                { "ReachRoom30_Singleplayer", s_reachRoom30_Singleplayer },
                { "ReachRoom40_Singleplayer", s_reachRoom40_Singleplayer },
                { "ReachRoom50_Singleplayer", s_reachRoom50_Singleplayer },
                { "ReachRoom60_Singleplayer", s_reachRoom60_Singleplayer },
                { "RevivePlayers_CouchCoop", s_revivePlayers_CouchCoop },
                { "GameOver_100Deaths_CouchCoop", s_gameOver_100Deaths_CouchCoop },
                { "ReachRoom10_CouchCoop", s_reachRoom10_CouchCoop },
                { "ReachRoom20_CouchCoop", s_reachRoom20_CouchCoop },
                { "ReachRoom30_CouchCoop", s_reachRoom30_CouchCoop },
                { "ReachRoom40_CouchCoop", s_reachRoom40_CouchCoop },
                { "ReachRoom50_CouchCoop", s_reachRoom50_CouchCoop },
                { "ReachRoom60_CouchCoop", s_reachRoom60_CouchCoop },
                { "RevivePlayers_Online", s_revivePlayers_Online },
                { "BeRevived_Online", s_beRevived_Online },
                { "GameOver_100Deaths_OnlineCoop", s_gameOver_100Deaths_OnlineCoop },
                { "ReachRoom10_OnlineCoop", s_reachRoom10_OnlineCoop },
                { "ReachRoom20_OnlineCoop", s_reachRoom20_OnlineCoop },
                { "ReachRoom30_OnlineCoop", s_reachRoom30_OnlineCoop },
                { "ReachRoom40_OnlineCoop", s_reachRoom40_OnlineCoop },
                { "ReachRoom50_OnlineCoop", s_reachRoom50_OnlineCoop },
                { "ReachRoom60_OnlineCoop", s_reachRoom60_OnlineCoop },
                { "AcquireLoot_Weapon_Rarity4", s_acquireLoot_Weapon_Rarity4 },
                { "AcquireLoot_Weapon_Rarity5", s_acquireLoot_Weapon_Rarity5 },
                { "AcquireLoot_Weapon_Rarity6", s_acquireLoot_Weapon_Rarity6 },
                { "AcquireLoot_Weapon_Rarity7", s_acquireLoot_Weapon_Rarity7 },
                { "AcquireLoot_Shield_Rarity4", s_acquireLoot_Shield_Rarity4 },
                { "AcquireLoot_Shield_Rarity5", s_acquireLoot_Shield_Rarity5 },
                { "AcquireLoot_Shield_Rarity6", s_acquireLoot_Shield_Rarity6 },
                { "AcquireLoot_Shield_Rarity7", s_acquireLoot_Shield_Rarity7 },
                { "AcquireLoot_Weapon_ItemTier2", s_acquireLoot_Weapon_ItemTier2 },
                { "AcquireLoot_Weapon_ItemTier3", s_acquireLoot_Weapon_ItemTier3 },
                { "AcquireLoot_Weapon_ItemTier4", s_acquireLoot_Weapon_ItemTier4 },
                { "AcquireLoot_Weapon_ItemTier5", s_acquireLoot_Weapon_ItemTier5 },
                { "AcquireLoot_Shield_ItemTier2", s_acquireLoot_Shield_ItemTier2 },
                { "AcquireLoot_Shield_ItemTier3", s_acquireLoot_Shield_ItemTier3 },
                { "AcquireLoot_Shield_ItemTier4", s_acquireLoot_Shield_ItemTier4 },
                { "AcquireLoot_Shield_ItemTier5", s_acquireLoot_Shield_ItemTier5 },
                { "Suicide_Grenade", s_suicide_Grenade },
                { "Suicide_Fireball", s_suicide_Fireball },
                { "Suicide_StunBomb", s_suicide_StunBomb },
                { "Suicide_LightningOrb", s_suicide_LightningOrb },
                { "GenericKill_Key", s_genericKill_Key },
                { "GameOver_1000Deaths", s_gameOver_1000Deaths },
                { "ReachRoom60_Catbeast", s_reachRoom60_Catbeast },
                { "ReachRoom60_Bandit", s_reachRoom60_Bandit },
                { "ReachRoom60_BushidoGirl", s_reachRoom60_BushidoGirl },
                { "ReachRoom60_Ghoul", s_reachRoom60_Ghoul },
                { "ReachRoom60_Goatlord", s_reachRoom60_Goatlord },
                { "ReachRoom60_Outlander", s_reachRoom60_Outlander },
                { "ReachRoom60_CrescentWarrior", s_reachRoom60_CrescentWarrior },
                { "ReachRoom60_RedMage", s_reachRoom60_RedMage },
                { "ReachRoom60_Knight", s_reachRoom60_Knight },
                { "ReachRoom60_Leaper", s_reachRoom60_Leaper },
                { "OneOff_PrideAndAccomplishment", s_oneOff_PrideAndAccomplishment },
            };

        /// <summary>
        /// GetPlatformID returns the ID of the achievement whose dictionary key equals internalId.
        /// For "ShieldMastery" it returns s_shieldMastery.ID. For a key with no entry, such as
        /// "ReachRoom70_Singleplayer", it returns string.Empty instead of throwing, so callers must
        /// treat an empty result as not found. A null internalId is passed to ContainsKey, which
        /// throws ArgumentNullException for a null key.
        /// </summary>
        public static string GetPlatformID(string internalId)
        {
            // ContainsKey runs first and guards the indexer, which would throw
            // KeyNotFoundException on a missing key. Because the dictionary never changes after
            // initialization, nothing can remove an entry between the two lookups. The cost is two
            // hash lookups for a found key and one for a missing key.
            return !s_achievementDictionary.ContainsKey(internalId)
                ? string.Empty
                : s_achievementDictionary[internalId].ID;
        }
    }
}
