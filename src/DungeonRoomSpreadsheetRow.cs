/*
 * Holds one row of per-room progression numbers, stored in narrow fields, and prints them as a
 * single readable line. The constructor takes ints and narrows them. MaxRarity turns the stored
 * byte back into a Rarity through the database.
 */
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
    public class DungeonRoomSpreadsheetRow : TallowClass
    {
        [Header("Room Spreadsheet Row")]
        public ushort roomNumber;
        public ushort playerLevelAtStartOfRoom;
        public ushort maxItemLevel;
        public ItemTier tier;
        public byte maxRarity;
        public byte roomModifiers;
        public byte eliteModifiers;

        /// <summary>
        /// The casts wrap silently in an unchecked context: a room number of 70000 is stored as
        /// 4464 (70000 − 65536), and a rarity of 300 is stored as 44.
        /// </summary>
        public DungeonRoomSpreadsheetRow(int newRoomNumber, int newPlayerLevelAtStartOfRoom, int newMaxItemLevel, ItemTier newTier, int newMaxRarity, int newRoomModifiers, int newEliteModifiers)
        {
            roomNumber = (ushort)newRoomNumber;
            playerLevelAtStartOfRoom = (ushort)newPlayerLevelAtStartOfRoom;
            maxItemLevel = (ushort)newMaxItemLevel;
            tier = newTier;
            maxRarity = (byte)newMaxRarity;
            roomModifiers = (byte)newRoomModifiers;
            eliteModifiers = (byte)newEliteModifiers;
        }

        /// <summary>
        /// Looks the rarity up on every read, so the stored byte must match an ID the database
        /// knows.
        /// </summary>
        public Rarity MaxRarity { get { return db.GetRarityByID((RarityID)maxRarity); } }

        public override string ToString()
        {
            StringBuilder newSB = new StringBuilder();
            newSB.Add("Room Number: " + roomNumber + ".  ");
            newSB.Add("Player Level @ Start of Room: " + playerLevelAtStartOfRoom + ".  ");
            newSB.Add("Max Item Level: " + maxItemLevel + ".  ");
            // Uses ItemTier's bool conversion, so a missing tier prints "NULL" instead of being
            // dereferenced.
            if(tier)
            {
                newSB.Add("Tier: " + tier.id.ToString() + ".  ");
            }else
            {
                newSB.Add("Tier: NULL.  ");
            }
            // Prints the raw rarity byte rather than the resolved Rarity.
            newSB.Add("Max Rarity: " + maxRarity + ".  ");
            newSB.Add("Room Modifiers: " + roomModifiers + ".  ");
            newSB.Add("Elite Modifiers: " + eliteModifiers + ".  ");
            return newSB.ToString();
        }
    }
}
