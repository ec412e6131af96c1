/*
 * Turns a room number into game-balance figures and drives two small sprite effects. Spreadsheet
 * holds the formulas. A room number becomes an item level. That item level, plus a rarity and a
 * tier picked by room, gives the gear stats a player is expected to hold. Those expected stats
 * then size enemy health, enemy attack power and vessel healing, while two lookup tables pick
 * vessel intensity and the rarity-tier combo for a room. SpriteHitFlasher tints a list of sprite
 * renderers toward a hit colour, or fades them in or out, over a timer. Squisher keeps scaling its
 * transform back and forth between two sizes at a slightly random pace.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    /// <summary>
    /// Stores nothing but constants. Most members are static formulas that read Database.Global;
    /// GetMaxItemLevelForRoomNumber and GetMinItemLevelForRoomNumber are instance methods.
    /// </summary>
    public class Spreadsheet 
    {
        #region Unexported Fields
        public const int PLAYER_BASE_HEALTH = 5;
        public const int Player_LevelUp_AttackPower_Min = 1;
        public const int Player_LevelUp_AttackPower_Average = 2;
        public const int Player_LevelUp_AttackPower_Max = 3;
        public const int Player_LevelUp_HealthIncrease_Min = 4;
        public const int Player_LevelUp_HealthIncrease_Average = 5;
        public const int Player_LevelUp_HealthIncrease_Max = 6;
        public const uint ELITE_DAMAGE_MULTIPLIER = 2;
        public const uint ELITE_HEALTH_MULTIPLIER = 4;
        public const uint BOSS_DAMAGE_MULTIPLIER = 2;
        public const uint BOSS_HEALTH_MULTIPLIER = 8;
        /// <summary>
        /// Enemy base health is the expected damage of one player hit times this, so against
        /// expected gear an enemy takes eight such hits before the per-room bonus added in
        /// GetEnemyBaseHealth.
        /// </summary>
        private const int HITS_TO_KILL_ENEMY = 8;
        /// <summary>
        /// The shown code uses this only as the number 10: the width of the item-level window in
        /// GetMinItemLevelForRoomNumber, and the top chest spread once the highest room reached
        /// passes 9.
        /// </summary>
        private const int HITS_TO_KILL_PLAYER = 10;

        /// <summary>
        /// Item level is the room number times this, rounded up, with a floor of 1. Room 10 gives
        /// ceil(3.5) = 4 and room 20 gives 7.
        /// </summary>
        public const float ITEM_LEVEL_ROOM_FACTOR = 0.35f;
        /// <summary>
        /// Scales item level into weapon base damage and, offset by 9, into shield base health, so
        /// both player stats grow at the same rate per item level.
        /// </summary>
        public const float ITEM_DAMAGE_FACTOR = 1.35f;

        /// <summary>
        /// Returned by GetRegularChestTopRoomNumberSpread when the highest room reached is 3 to 9.
        /// </summary>
        public const ushort REGULAR_CHEST_BOTTOM_ROOM_NUMBER_SPREAD = 5;
        public const ushort MERCHANT_BOTTOM_ROOM_NUMBER_SPREAD = 5;
        #endregion

        #region Map/Room Progression/Difficulty
        /// <summary>Should this room number be able to house Elite creatures?</summary>
        public static bool ElitesAreAllowedForRoom(ushort roomNumber)
        {
            // Rooms 0 to 4 never allow elites; every room from 5 on does.
            return roomNumber >= 5;
        }

        /// <summary>This is a modifier, so it is added ontop of the base + item level's amount.</summary>
        public static float GetEnemyLevelUpHealthAmountFromStatIncrease_Halved(StatIncreaseAmount amount)
        {
            // Returns half of the Player_LevelUp_AttackPower constants, that is 0.5, 1 or 1.5. Any
            // other StatIncreaseAmount value falls through to 0, adding nothing on top of the base
            // amount.
            if (amount == StatIncreaseAmount.ALittle)
            {
                return (Player_LevelUp_AttackPower_Min * 0.5f);
            }
            else if (amount == StatIncreaseAmount.Average)
            {
                return (Player_LevelUp_AttackPower_Average * 0.5f);
            }
            else if (amount == StatIncreaseAmount.ALot)
            {
                return (Player_LevelUp_AttackPower_Max * 0.5f);
            }
            return 0;
        }
        /// <summary>
        /// Returns fixed values: 2, 2.5 or 3 for the three amounts, and 0 for any other value.
        /// </summary>
        public static float GetEnemyLevelUpAttackPowerAmountFromStatIncrease_Halved(StatIncreaseAmount amount)
        {
            if (amount == StatIncreaseAmount.ALittle)
            {
                return 2f;
            }
            else if (amount == StatIncreaseAmount.Average)
            {
                return 2.5f;
            }
            else if (amount == StatIncreaseAmount.ALot)
            {
                return 3f;
            }
            return 0;
        }

        /// <summary>Takes the average, current Player Weapon Base Damage value,
        /// <para>so that the Enemy's health can scale in sync, with the Player's capability.</para></summary>
        public static uint GetEnemyBaseHealth(ushort roomNumberOrEnemyLevel)
        {
            // The argument is used as a room number throughout, so an enemy level passed here goes
            // through the same item-level, rarity and tier lookups as a room would.
            ushort equippedItemLevel = GetItemLevelFromRoomNumber(roomNumberOrEnemyLevel);

            uint averageBaseDamageForRoomNumber = GetPlayerWeaponBaseDamageExcludingRarityTierCombo(roomNumberOrEnemyLevel);
            
            uint rarityBaseDamageFromItemLevel = GetExpectedRarityForRoomNumber(roomNumberOrEnemyLevel).GetBaseDamageForWeaponItemLevel(equippedItemLevel);
            uint tierDamageFromItemLevel = GetExpectedTierForRoomNumber(roomNumberOrEnemyLevel).extraDamage;
            // Expected damage of one player hit is the weapon base damage for the room, plus the
            // expected rarity's damage at the room's item level, plus the expected tier's flat
            // extra damage.
            uint expectedPlayerDamage = (averageBaseDamageForRoomNumber + rarityBaseDamageFromItemLevel + tierDamageFromItemLevel);

            // With D as the sum above, room 10 ends at 8D + 36 once the room bonus below is added.
            uint enemyHealth = expectedPlayerDamage * HITS_TO_KILL_ENEMY;

            // Rooms 0 and 1 skip the bonus. Each later room adds 4, and skipping these rooms keeps
            // (room − 1) from wrapping as an unsigned value.
            if (roomNumberOrEnemyLevel > 1)
            {
                enemyHealth += ((uint)roomNumberOrEnemyLevel - 1) * 4;
            }
            return enemyHealth;
        }

        public static uint GetEnemyBaseAttackPower(ushort roomNumberOrEnemyLevel)
        {
            var expectedTotalPlayerHealthFromEquippedItems = GetExpectedTotalPlayerHealthFromEquippedItems(roomNumberOrEnemyLevel);
            // Enemy attack is a tenth of the health a player is expected to get from a shield for
            // this room, rounded. For example, 27 expected health gives 2.7, which rounds to 3.
            int enemyAtkPower = UnityEngine.Mathf.RoundToInt((float)expectedTotalPlayerHealthFromEquippedItems / 10);
            // Expected health under 5 rounds to 0, so this floor makes every enemy hit deal at
            // least 1.
            if (enemyAtkPower < 1)
            {
                enemyAtkPower = 1;
            }
            return (uint)enemyAtkPower;
        }

        /// <summary>
        /// Mirrors the damage side of GetEnemyBaseHealth for shields: base shield health, plus the
        /// expected rarity's health at the item level, plus the expected tier's extra health. It
        /// leaves out the player's base health and level-ups; GetVesselHealingValue adds those
        /// itself.
        /// </summary>
        private static uint GetExpectedTotalPlayerHealthFromEquippedItems(ushort roomNumberOrEnemyLevel)
        {
            ushort equippedItemLevel = GetItemLevelFromRoomNumber(roomNumberOrEnemyLevel);
            uint averageBaseHealthForRoomNumber = GetPlayerShieldBaseHealthExcludingRarityTierCombo(roomNumberOrEnemyLevel);

            uint rarityBaseHealthFromItemLevel = GetExpectedRarityForRoomNumber(roomNumberOrEnemyLevel).GetBaseHealthForShieldItemLevel(equippedItemLevel);
            uint tierHealthFromItemLevel = GetExpectedTierForRoomNumber(roomNumberOrEnemyLevel).extraHealth;
            uint expectedPlayerHealth = averageBaseHealthForRoomNumber + rarityBaseHealthFromItemLevel + tierHealthFromItemLevel;

            return expectedPlayerHealth;
        }

        // 1 to 17
        public static uint GetVesselHealingValue(VesselIntensity intensity, VesselExtensionID extensionID)
        {
            int intensityAsInt = (int)intensity;
            // Maps an intensity back to the first room of its five-room band, the reverse of
            // GetVesselIntensityForRoomNumber. Intensity 1 gives room 1, 3 gives room 11, and 17
            // gives room 81.
            ushort relativeRoomNumber = (ushort)(((intensityAsInt - 1) * 5) + 1);
            // The starting health estimate is the gear health for that room plus
            // PLAYER_BASE_HEALTH.
            uint baseValue = GetExpectedTotalPlayerHealthFromEquippedItems(relativeRoomNumber) + PLAYER_BASE_HEALTH;
            int assumedPlayerLevelUpCount = AssumedNumberOfTimesPlayerHasLeveledUpByRoomNumber(relativeRoomNumber);
            // Each assumed level-up counts as 2.5 health. Room 21 (intensity 5) assumes 10
            // level-ups and adds 25; room 1 assumes none.
            int afterLevelUps = (int)baseValue + UnityEngine.Mathf.RoundToInt(assumedPlayerLevelUpCount * 2.5f);

            // The upper end of the lerp is the number of vessel intensity profiles loaded in the
            // database, so the healing scale depends on that list's size.
            int vesselIntensityProfileCount = Database.Global.list_vesselIntensityProfiles.Count;
            // InverseLerp clamps to 0..1, and the second lerp maps that onto 0.333..1. Intensity 1
            // heals a third of the estimate, the intensity equal to the profile count heals all of
            // it, and intensities in between fall on a straight line.
            float lerpPercentRaw = UnityEngine.Mathf.InverseLerp(1, vesselIntensityProfileCount, intensityAsInt);
            lerpPercentRaw = UnityEngine.Mathf.Lerp(0.333f, 1, lerpPercentRaw);

            // The result is rounded up, then forced even: 20 × 0.333 = 6.66 becomes 7, then 8.
            int result = UnityEngine.Mathf.CeilToInt(afterLevelUps * lerpPercentRaw);
            if (!result.IsEven())
            {
                result++;
            }

            // A vessel with an extension gets another 10 percent, rounded up, and is made even
            // again. For example, 8 plus ceil(0.8) = 9 becomes 10.
            if (extensionID != VesselExtensionID.Null)
            {
                int extensionBonus = UnityEngine.Mathf.CeilToInt(result * 0.1f);
                result += extensionBonus;
                if (!result.IsEven())
                {
                    result++;
                }
            }
            return (uint)result;
        }
        private static int AssumedNumberOfTimesPlayerHasLeveledUpByRoomNumber(ushort roomNumber)
        {
            // Assumes one level-up every two rooms, rounded down: room 11 gives 5 and room 1 gives
            // 0.
            return UnityEngine.Mathf.FloorToInt(roomNumber * 0.5f);
        }

        private static Rarity GetExpectedRarityForRoomNumber(ushort roomNumber)
        {
            float minRoomNumberLerp;
            float maxRoomNumberLerp;
            // Rooms fall into 30-room bands. Within each band rarity climbs from 1 at the band's
            // first room to 7 at its last, then restarts at 1 in the next band.
            if (roomNumber <= 30)
            {
                minRoomNumberLerp = 1;
                maxRoomNumberLerp = 30;
            }
            else if (roomNumber <= 60)
            {
                minRoomNumberLerp = 31;
                maxRoomNumberLerp = 60;
            }
            else if (roomNumber <= 90)
            {
                minRoomNumberLerp = 61;
                maxRoomNumberLerp = 90;
            }
            else if (roomNumber <= 120)
            {
                minRoomNumberLerp = 91;
                maxRoomNumberLerp = 120;
            }
            else if (roomNumber <= 150)
            {
                minRoomNumberLerp = 121;
                maxRoomNumberLerp = 150;
            }
            else
            {
                // Past room 150 the span is 150 to 151, so every room from 151 on maps to rarity
                // 7.
                minRoomNumberLerp = 150;
                maxRoomNumberLerp = 151;
            }

            // Worked case: room 15 gives percent 14/29 ≈ 0.48 and raw 1 + 6 × 0.48 ≈ 3.9, so
            // rarity 4. Room 0 clamps to percent 0 and gives rarity 1, and room 31 also starts
            // again at rarity 1.
            float percent = UnityEngine.Mathf.InverseLerp(minRoomNumberLerp, maxRoomNumberLerp, roomNumber);
            float rawResult = UnityEngine.Mathf.Lerp(1, 7, percent);

            int result = UnityEngine.Mathf.RoundToInt(rawResult);
            // Both Unity lerp calls clamp, so the rounded value already lies in 1 to 7; these
            // bounds only guard the enum cast.
            if (result < 1)
            {
                result = 1;
            }
            else if (result > 7)
            {
                result = 7;
            }
            // The integer 1 to 7 is cast straight to RarityID, so that enum's values must line up
            // with these numbers for the database lookup to find the intended rarity.
            var rarityID = (RarityID)result;
            var rarity = Database.Global.GetRarityByID(rarityID);

            return rarity;
        }
        private static ItemTier GetExpectedTierForRoomNumber(ushort roomNumber)
        {
            Database db = Database.Global;
            // Tier bands use strict less-than while the rarity bands use at-most, so room 30 pairs
            // tier 2 with rarity 7. Each tier's first room likewise gets the previous band's top
            // rarity.
            if (roomNumber < 30)
            {
                return db.itemTier_1;
            }
            else if (roomNumber < 60)
            {
                return db.itemTier_2;
            }
            else if (roomNumber < 90)
            {
                return db.itemTier_3;
            }
            else if (roomNumber < 120)
            {
                return db.itemTier_4;
            }
            else
            {
                return db.itemTier_5;
            }
        }

        public static uint GetPlayerWeaponBaseDamageExcludingRarityTierCombo(ushort droppedFromRoomNumber)
        {
            // Room 10 gives item level 4, and 4 × 1.35 = 5.4 rounds to 5; the step below then
            // makes it 4.
            int newItemLevel = UnityEngine.Mathf.RoundToInt(GetItemLevelFromRoomNumber(droppedFromRoomNumber) * ITEM_DAMAGE_FACTOR);

            // Values 1 and 2 pass unchanged and anything above 2 drops by one. Room 3 has item
            // level 2, 2.7 rounds to 3, and the result is 2.
            if (newItemLevel < 1)
            {
                newItemLevel = 1;
            }
            else if (newItemLevel > 2)
            {
                newItemLevel--;
            }

            return (uint)newItemLevel;
        }
        public static uint GetPlayerShieldBaseHealthExcludingRarityTierCombo(ushort droppedFromRoomNumber)
        {
            var newItemLevel = GetItemLevelFromRoomNumber(droppedFromRoomNumber);
            // Item level is never below 1, so the smallest result is round(10 × 1.35) − 4 = 10 and
            // the uint cast cannot wrap. Room 10 gives round(17.55) − 4 = 14.
            return (uint)(UnityEngine.Mathf.RoundToInt((9 + newItemLevel) * ITEM_DAMAGE_FACTOR) - 4);
        }

        public static ushort GetItemLevelFromRoomNumber(ushort roomNumber)
        {
            // Room 0 gives 0, which the branch below lifts to 1. For any ushort room the product
            // stays far under the ushort limit, so the cast keeps the value.
            ushort minItemLevel = (ushort)UnityEngine.Mathf.CeilToInt(roomNumber * ITEM_LEVEL_ROOM_FACTOR);
            if (minItemLevel >= 1)
            {
                return minItemLevel;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// Same formula and floor as GetItemLevelFromRoomNumber, exposed as an instance method.
        /// </summary>
        public ushort GetMaxItemLevelForRoomNumber(ushort roomNumber)
        {
            ushort maxItemLevel = (ushort)UnityEngine.Mathf.CeilToInt(roomNumber * ITEM_LEVEL_ROOM_FACTOR);
            if (maxItemLevel >= 1)
            {
                return maxItemLevel;
            }
            else
            {
                return 1;
            }
        }
        public ushort GetMinItemLevelForRoomNumber(ushort roomNumber)
        {
            ushort maxItemLevel = GetMaxItemLevelForRoomNumber(roomNumber);
            // The window spans 10 levels below the max: room 40 gives max 14 and min 4. Any max of
            // 10 or less gives a min of 1.
            if (maxItemLevel > HITS_TO_KILL_PLAYER)
            {
                return (ushort)(maxItemLevel - HITS_TO_KILL_PLAYER);
            }
            else
            {
                return 1;
            }
        }

        public static VesselIntensity GetVesselIntensityForRoomNumber(ushort roomNumber)
        {
            int result;
            // Rooms 0 to 5 give intensity 1, and each later block of five rooms adds one (6–10
            // gives 2, 76–80 gives 16). Every room above 80 falls to the default of 17.
            switch (roomNumber)
            {
                case 0: result = 1; break;
                case 1: result = 1; break;
                case 2: result = 1; break;
                case 3: result = 1; break;
                case 4: result = 1; break;
                case 5: result = 1; break;
                case 6: result = 2; break;
                case 7: result = 2; break;
                case 8: result = 2; break;
                case 9: result = 2; break;
                case 10: result = 2; break;
                case 11: result = 3; break;
                case 12: result = 3; break;
                case 13: result = 3; break;
                case 14: result = 3; break;
                case 15: result = 3; break;
                case 16: result = 4; break;
                case 17: result = 4; break;
                case 18: result = 4; break;
                case 19: result = 4; break;
                case 20: result = 4; break;
                case 21: result = 5; break;
                case 22: result = 5; break;
                case 23: result = 5; break;
                case 24: result = 5; break;
                case 25: result = 5; break;
                case 26: result = 6; break;
                case 27: result = 6; break;
                case 28: result = 6; break;
                case 29: result = 6; break;
                case 30: result = 6; break;
                case 31: result = 7; break;
                case 32: result = 7; break;
                case 33: result = 7; break;
                case 34: result = 7; break;
                case 35: result = 7; break;
                case 36: result = 8; break;
                case 37: result = 8; break;
                case 38: result = 8; break;
                case 39: result = 8; break;
                case 40: result = 8; break;
                case 41: result = 9; break;
                case 42: result = 9; break;
                case 43: result = 9; break;
                case 44: result = 9; break;
                case 45: result = 9; break;
                case 46: result = 10; break;
                case 47: result = 10; break;
                case 48: result = 10; break;
                case 49: result = 10; break;
                case 50: result = 10; break;
                case 51: result = 11; break;
                case 52: result = 11; break;
                case 53: result = 11; break;
                case 54: result = 11; break;
                case 55: result = 11; break;
                case 56: result = 12; break;
                case 57: result = 12; break;
                case 58: result = 12; break;
                case 59: result = 12; break;
                case 60: result = 12; break;
                case 61: result = 13; break;
                case 62: result = 13; break;
                case 63: result = 13; break;
                case 64: result = 13; break;
                case 65: result = 13; break;
                case 66: result = 14; break;
                case 67: result = 14; break;
                case 68: result = 14; break;
                case 69: result = 14; break;
                case 70: result = 14; break;
                case 71: result = 15; break;
                case 72: result = 15; break;
                case 73: result = 15; break;
                case 74: result = 15; break;
                case 75: result = 15; break;
                case 76: result = 16; break;
                case 77: result = 16; break;
                case 78: result = 16; break;
                case 79: result = 16; break;
                case 80: result = 16; break;
                
                default: result = 17; break;
            }
            // The integer goes through byte into VesselIntensity. Its range, 1 to 17, matches the
            // intensities GetVesselHealingValue turns back into rooms.
            return (VesselIntensity)(byte)result;
        }
        #endregion

        #region Item Properties, and Drop Rates
        /// <summary>
        /// The cap grows with the highest room reached: up to 2 gives 4, 3–4 gives 9, 5–9 gives 14,
        /// and from 10 on ushort.MaxValue, which no ushort room number exceeds.
        /// </summary>
        public static ushort GetRoomNumberCapForRarityTierCombo(ushort highestRoomNumberReached)
        {
            if (highestRoomNumberReached <= 2)
            {
                return 4;
            }
            else if (highestRoomNumberReached <= 4)
            {
                return 9;
            }
            else if (highestRoomNumberReached <= 9)
            {
                return 14;
            }
            else
            {
                return ushort.MaxValue;
            }
        }

        /// <summary>These MUST be incremental, and NOT overlap.</summary>
        public static ushort GetRegularChestTopRoomNumberSpread(ushort highestRoomNumberReached)
        {
            // A highest room up to 2 gives a spread of 2, 3–9 give 5, and 10 or more gives 10.
            if (highestRoomNumberReached <= 2)
            {
                return 2;
            }
            else if (highestRoomNumberReached <= 4)
            {
                return REGULAR_CHEST_BOTTOM_ROOM_NUMBER_SPREAD;
            }
            else if (highestRoomNumberReached <= 9)
            {
                return REGULAR_CHEST_BOTTOM_ROOM_NUMBER_SPREAD;
            }
            else
            {
                return HITS_TO_KILL_PLAYER;
            }
        }

        /// <summary>These MUST be incremental, and NOT overlap.</summary>
        public static RarityTierCombo GetDesiredRarityTierComboForRoomNumber(ushort roomNumber)
        {
            RarityTierComboID desiredRarityTierComboID;
            // Each tier owns 30 rooms, starting at rooms 0, 30, 60, 90 and 120, and within tier N
            // the rarity starts at N and rises to 7. Band widths vary, from two rooms
            // (Tier1_Rarity2 at 3–4) to ten (Tier5_Rarity5 at 120–129), and every room from 140 on
            // is Tier5_Rarity7.
            switch (roomNumber)
            {
                case 0: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity1; break;
                case 1: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity1; break;
                case 2: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity1; break;
                case 3: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity2; break;
                case 4: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity2; break;
                case 5: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity3; break;
                case 6: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity3; break;
                case 7: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity3; break;
                case 8: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity3; break;
                case 9: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity3; break;
                case 10: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity4; break;
                case 11: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity4; break;
                case 12: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity4; break;
                case 13: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity4; break;
                case 14: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity4; break;
                case 15: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity5; break;
                case 16: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity5; break;
                case 17: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity5; break;
                case 18: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity5; break;
                case 19: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity5; break;
                case 20: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity6; break;
                case 21: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity6; break;
                case 22: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity6; break;
                case 23: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity6; break;
                case 24: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity6; break;
                case 25: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity7; break;
                case 26: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity7; break;
                case 27: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity7; break;
                case 28: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity7; break;
                case 29: desiredRarityTierComboID = RarityTierComboID.Tier1_Rarity7; break;
                case 30: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity2; break;
                case 31: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity2; break;
                case 32: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity2; break;
                case 33: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity2; break;
                case 34: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity2; break;
                case 35: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity3; break;
                case 36: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity3; break;
                case 37: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity3; break;
                case 38: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity3; break;
                case 39: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity3; break;
                case 40: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity4; break;
                case 41: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity4; break;
                case 42: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity4; break;
                case 43: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity4; break;
                case 44: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity4; break;
                case 45: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity5; break;
                case 46: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity5; break;
                case 47: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity5; break;
                case 48: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity5; break;
                case 49: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity5; break;
                case 50: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity6; break;
                case 51: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity6; break;
                case 52: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity6; break;
                case 53: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity6; break;
                case 54: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity6; break;
                case 55: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity7; break;
                case 56: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity7; break;
                case 57: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity7; break;
                case 58: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity7; break;
                case 59: desiredRarityTierComboID = RarityTierComboID.Tier2_Rarity7; break;
                case 60: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity3; break;
                case 61: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity3; break;
                case 62: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity3; break;
                case 63: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity3; break;
                case 64: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity3; break;
                case 65: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity4; break;
                case 66: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity4; break;
                case 67: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity4; break;
                case 68: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity4; break;
                case 69: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity4; break;
                case 70: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity5; break;
                case 71: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity5; break;
                case 72: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity5; break;
                case 73: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity5; break;
                case 74: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity5; break;
                case 75: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity6; break;
                case 76: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity6; break;
                case 77: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity6; break;
                case 78: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity6; break;
                case 79: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity6; break;
                case 80: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity6; break;
                case 81: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity6; break;
                case 82: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity7; break;
                case 83: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity7; break;
                case 84: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity7; break;
                case 85: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity7; break;
                case 86: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity7; break;
                case 87: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity7; break;
                case 88: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity7; break;
                case 89: desiredRarityTierComboID = RarityTierComboID.Tier3_Rarity7; break;
                case 90: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity4; break;
                case 91: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity4; break;
                case 92: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity4; break;
                case 93: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity4; break;
                case 94: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity4; break;
                case 95: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity5; break;
                case 96: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity5; break;
                case 97: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity5; break;
                case 98: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity5; break;
                case 99: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity5; break;
                case 100: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity5; break;
                case 101: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity5; break;
                case 102: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity6; break;
                case 103: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity6; break;
                case 104: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity6; break;
                case 105: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity6; break;
                case 106: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity6; break;
                case 107: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity6; break;
                case 108: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity6; break;
                case 109: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity6; break;
                case 110: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity6; break;
                case 111: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity7; break;
                case 112: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity7; break;
                case 113: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity7; break;
                case 114: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity7; break;
                case 115: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity7; break;
                case 116: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity7; break;
                case 117: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity7; break;
                case 118: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity7; break;
                case 119: desiredRarityTierComboID = RarityTierComboID.Tier4_Rarity7; break;
                case 120: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity5; break;
                case 121: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity5; break;
                case 122: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity5; break;
                case 123: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity5; break;
                case 124: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity5; break;
                case 125: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity5; break;
                case 126: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity5; break;
                case 127: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity5; break;
                case 128: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity5; break;
                case 129: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity5; break;
                case 130: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity6; break;
                case 131: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity6; break;
                case 132: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity6; break;
                case 133: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity6; break;
                case 134: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity6; break;
                case 135: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity6; break;
                case 136: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity6; break;
                case 137: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity6; break;
                case 138: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity6; break;
                case 139: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity6; break;
                case 140: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity7; break;
                case 141: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity7; break;
                case 142: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity7; break;
                case 143: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity7; break;
                case 144: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity7; break;
                case 145: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity7; break;
                case 146: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity7; break;
                case 147: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity7; break;
                case 148: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity7; break;
                case 149: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity7; break;
                case 150: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity7; break;
                
                default: desiredRarityTierComboID = RarityTierComboID.Tier5_Rarity7; break;
            }
            // The chosen ID indexes Database.Global.rarityTierCombos, so every ID picked above
            // needs an entry there.
            return Database.Global.rarityTierCombos[desiredRarityTierComboID];
        }
        #endregion
    }

    /// <summary>
    /// Stores the starting colours once, then on each call restarts its timer and repaints every
    /// frame until the timer ends, when it switches itself off.
    /// </summary>
    public class SpriteHitFlasher : TallowBehaviour
    {
        #region Unity Inspector Fields
        /// <summary>
        /// When set, Fade also passes the same fade on to this creature's shield and main item.
        /// </summary>
        [UnityEngine.Header("Optional")]
        public CreatureBody parentCreatureBody;
        /// <summary>
        /// When set, Awake stores this shield's loweredColor as the resting colour of every sprite,
        /// instead of each renderer's own colour.
        /// </summary>
        public Shield parentShield;
        /// <summary>
        /// Sprite renderers are tinted in every mode; shadow renderers change only in FadeIn and
        /// FadeOut.
        /// </summary>
        [UnityEngine.Header("Sprite Hit Flasher")]
        public System.Collections.Generic.List<UnityEngine.SpriteRenderer> spriteRenderers = new System.Collections.Generic.List<UnityEngine.SpriteRenderer>();
        public System.Collections.Generic.List<UnityEngine.SpriteRenderer> shadowRenderers = new System.Collections.Generic.List<UnityEngine.SpriteRenderer>();

        [UnityEngine.Header("Assigned @ Runtime")]
        public SpriteFlasherMode mode;
        /// <summary>
        /// Filled in Awake in the same order as the renderer lists, and Update reads both by the
        /// same index. A renderer added to a list after Awake therefore has no stored colour.
        /// </summary>
        public System.Collections.Generic.List<UnityEngine.Color> originalColors = new System.Collections.Generic.List<UnityEngine.Color>();
        public System.Collections.Generic.List<UnityEngine.Color> originalColors_shadows = new System.Collections.Generic.List<UnityEngine.Color>();
        /// <summary>
        /// Drives every transition: its smoothstep percentage feeds each lerp, and IsDone turns the
        /// component off.
        /// </summary>
        public Timer timer = new Timer();
        #endregion

        #region Main Methods
        private void Awake()
        {
            for (int i = 0; i < spriteRenderers.Count; i++)
            {
                var spriteRenderer = spriteRenderers[i];
                // With a parent shield, every hit flash and fade-in ends on the shield's lowered
                // colour.
                originalColors.Add(parentShield ? parentShield.loweredColor : spriteRenderer.color);
            }

            for (int i = 0; i < shadowRenderers.Count; i++)
            {
                var shadowRenderer = shadowRenderers[i];
                originalColors_shadows.Add(shadowRenderer.color);
            }
        }
        /// <summary>
        /// A red flash lasts 0.25 s, blue 2.75 s and purple 4 s. Each call restarts the timer, so a
        /// new hit replaces a flash already in progress.
        /// </summary>
        public void FlashSprites_RedHit()
        {
            BeginFlashing(SpriteFlasherMode.RedHit, 0.25f);
        }
        public void FlashSprites_BlueHit()
        {
            BeginFlashing(SpriteFlasherMode.BlueHit, 2.75f);
        }
        public void FlashSprites_PurpleHit()
        {
            BeginFlashing(SpriteFlasherMode.PurpleHit, 4);
        }
        private void BeginFlashing(SpriteFlasherMode newMode, float newDuration)
        {
            mode = newMode;
            timer.SetNewDuration(newDuration);

            // Re-enabling is needed because Update turns the component off when the timer ends.
            // The direct Update call paints the new mode's first frame at once, without waiting
            // for the next frame.
            this.EnableBehaviourIfNeeded();
            Update();
        }

        public void Fade(SpriteFlasherMode newMode, float duration)
        {
            mode = newMode;

            timer.SetNewDuration(duration);
            this.EnableBehaviourIfNeeded();
            Update();

            // Sends the same mode and duration to the creature's shield and main item so they fade
            // together with the body.
            if (parentCreatureBody)
            {

                var thisMainShield = parentCreatureBody.creature.instantiatedShield;
                if (thisMainShield)
                {
                    var thisShield = thisMainShield;
                    thisShield.spriteHitFlasher.Fade(mode, duration);
                }
                
                var thisMainWeaponItem = parentCreatureBody.creature.instantiatedMainInventoryItem;
                if (thisMainWeaponItem)
                {
                    var thisWeaponItem = thisMainWeaponItem;
                    var __spriteHitFlasher = thisWeaponItem.spriteHitFlasher;
                    if (__spriteHitFlasher)
                    {
                        __spriteHitFlasher.Fade(mode, duration);
                    }
                }
                
            }
        }

        private void Update()
        {
            var spriteRendererTransitionPercent = timer.PercentageDoneSmoothStep;

            for (int i = 0; i < spriteRenderers.Count; i++)
            {
                var spriteRenderer = spriteRenderers[i];

                var originalColor = originalColors[i];
                var blackenedAlphaColor = originalColors[i];
                // The stored colour with alpha 0 is the end point for fades.
                blackenedAlphaColor.a = 0;
                switch (mode)
                {
                    case SpriteFlasherMode.RedHit:
                        // At percent 0 the sprite shows the full flash colour; at 1 it is back to
                        // the stored colour.
                        spriteRenderer.color = UnityEngine.Color.Lerp(db2.color_spriteHitFlasher_red, originalColor, spriteRendererTransitionPercent);
                        break;
                    case SpriteFlasherMode.BlueHit:
                        spriteRenderer.color = UnityEngine.Color.Lerp(db2.color_spriteHitFlasher_blue, originalColor, spriteRendererTransitionPercent);
                        break;
                    case SpriteFlasherMode.PurpleHit:
                        spriteRenderer.color = UnityEngine.Color.Lerp(db2.color_spriteHitFlasher_purple, originalColor, spriteRendererTransitionPercent);
                        break;
                    case SpriteFlasherMode.FadeOut:
                        // FadeOut keeps the RGB and takes alpha from its stored value down to 0;
                        // FadeIn runs the same path in reverse.
                        spriteRenderer.color = UnityEngine.Color.Lerp(originalColor, blackenedAlphaColor, spriteRendererTransitionPercent);
                        break;
                    case SpriteFlasherMode.FadeIn:
                        spriteRenderer.color = UnityEngine.Color.Lerp(blackenedAlphaColor, originalColor, spriteRendererTransitionPercent);
                        break;
                }
            }

            for (int i = 0; i < shadowRenderers.Count; i++)
            {
                var spriteRenderer = shadowRenderers[i];

                var originalColor = originalColors_shadows[i];
                var blackenedAlphaColor = originalColors_shadows[i];
                blackenedAlphaColor.a = 0;
                // Hit modes have no case here, so shadows keep their colour during a flash.
                switch (mode)
                {
                    case SpriteFlasherMode.FadeOut:
                        spriteRenderer.color = UnityEngine.Color.Lerp(originalColor, blackenedAlphaColor, spriteRendererTransitionPercent);
                        break;
                    case SpriteFlasherMode.FadeIn:
                        spriteRenderer.color = UnityEngine.Color.Lerp(blackenedAlphaColor, originalColor, spriteRendererTransitionPercent);
                        break;
                }
            }

            // Once off, Update stops until one of the flash or fade calls turns it back on.
            if (timer.IsDone)
            {
                enabled = false;
            }
        }
        #endregion
    }

    /// <summary>
    /// Alternates the transform's local scale between scaleA and scaleB with smoothstep easing,
    /// drawing a fresh random leg length each time it turns around.
    /// </summary>
    public class Squisher : TallowBehaviour
    {
        #region Unity Inspector Fields
        [UnityEngine.Header("Squisher")]
        public SquisherProfile profile;
        /// <summary>
        /// The two local scales the transform moves between. Assigning a Vector2 to localScale sets
        /// z to 0.
        /// </summary>
        public UnityEngine.Vector2 scaleA;
        public UnityEngine.Vector2 scaleB;
        #endregion

        #region Runtime Fields
        public SquisherState state;
        /// <summary>
        /// The base leg length, set in Awake from the profile. Each leg uses a random value within
        /// ±10 percent, so 0.375 gives 0.3375 to 0.4125.
        /// </summary>
        public float duration;
        private float RandomDuration
        {
            get {
                // Drawn from game.seedFactory_generic on every read, so each leg gets a new
                // length.
                return game.seedFactory_generic.GetRandomFloat(duration * 0.9f, duration * 1.1f);
            }
        }
        public Timer timer = new Timer();
        #endregion

        #region Main Methods
        private void Awake()
        {
            // Hydra gets 1.75 s and the other listed profiles 0.375 s. A profile not listed here
            // leaves duration as it was.
            switch (profile)
            {
                case SquisherProfile.Default: duration = 0.375f; break;
                case SquisherProfile.RegularCreature: duration = 0.375f; break;
                case SquisherProfile.Hydra: duration = 1.75f; break;
                case SquisherProfile.Kitten: duration = 0.375f; break;
            }
            // A random result of 0 starts the first leg toward A and any other result toward B, so
            // instances start in different phases.
            state = game.seedFactory_generic.GetRandomInt(0, 2) == 0 ? SquisherState.GoingToA : SquisherState.GoingToB;
            timer.SetNewDuration(RandomDuration);
        }
        private void Update()
        {
            switch (state)
            {
                case SquisherState.GoingToA:
                    // Moving toward A lerps from B to A. When the timer ends, the state flips and
                    // a new random duration starts the opposite leg.
                    transform.localScale = UnityEngine.Vector2.Lerp(scaleB, scaleA, timer.PercentageDoneSmoothStep);
                    if (timer.IsDone)
                    {
                        state = SquisherState.GoingToB;
                        timer.SetNewDuration(RandomDuration);
                    }
                    break;
                case SquisherState.GoingToB:
                    transform.localScale = UnityEngine.Vector2.Lerp(scaleA, scaleB, timer.PercentageDoneSmoothStep);
                    if (timer.IsDone)
                    {
                        state = SquisherState.GoingToA;
                        timer.SetNewDuration(RandomDuration);
                    }
                    break;
            }
        }
        #endregion
    }
}
