/*
 * Holds a weapon's element and boomerang-in-flight state, and derives name, subtitle, damage and
 * comparison icons from the profile on the database's weapon prefab for its ID. Shop comparison
 * icons look up the owner's best weapon of the same ID and compare base player damage. The
 * boomerang flag and projectile net ID are set and cleared as a pair, and ApplyValuesToWeapon
 * scales the weapon's fake projectile to zero while the boomerang is out. Network sync always
 * writes the element, writes both boomerang fields only while waiting, and ends with byte 255.
 */
using UnityEngine;
using LiteNetLib.Utils;
using System.Text;


namespace Tallowmere2
{
    [System.Serializable]
    public class WeaponStruct : InventoryItemStruct
    {

        #region Net Support

        /// <summary>
        /// Field tags for the network section; 0 and 255 are reserved by the reader's loop.
        /// </summary>
        private const byte HeaderByte_Element = 1;
        private const byte HeaderByte_WaitingForBoomerangToReturn = 2;
        private const byte HeaderByte_WaitingForBoomerangToReturn_ProjectileNetID = 3;

        [Header("Weapon Struct")]
        public Element _element;

        public Element element { get { return _element; } set { _element = value; } }

        /// <summary>
        /// Runtime boomerang state; the two setters change the flag and projectile net ID together,
        /// with NetID.zero meaning no projectile.
        /// </summary>
        [Header("Boomerang - Assigned @ Runtime")]
        private bool waitingForBoomerangToReturn;
        private NetID waitingForBoomerangToReturn_projectileNetID;

        

        #endregion

        #region Properties: General

        public override bool AllowsTruncatedModifierUIView
        {
            get
            {
                return true;
            }
        }


        /// <summary>
        /// Buying: with no owned weapon of this ID the icon is New, otherwise Better or Worse by
        /// base player damage, and equal damage shows none; for example 120 against a best of 100
        /// is Better. Selling shows only Worse or nothing, and other intentions show nothing.
        /// </summary>
        public override ComparisonIconType GetComparisonIconType ( Creature creature, InventoryActionIntention intention )
        {
            switch ( intention )
            {
                case InventoryActionIntention.Buying:

                    WeaponStruct weaponStruct = creature.creatureStruct.inventoryStruct.GetBestWeaponStruct(itemID, parentNetIDDatabase, NetID.zero);
                    if ( weaponStruct == null )
                    {
                        return ComparisonIconType.New;
                    }

                    if ( this.IsBetterThan(weaponStruct) )
                    {
                        return ComparisonIconType.Better;
                    }
                    else if ( this.IsWorseThan(weaponStruct) )
                    {
                        return ComparisonIconType.Worse;
                    }
                    return ComparisonIconType.Null;


                case InventoryActionIntention.Selling:
                    weaponStruct = creature.creatureStruct.inventoryStruct.GetBestWeaponStruct(itemID, parentNetIDDatabase, NetID.zero);
                    if ( weaponStruct == null )
                    {
                        return ComparisonIconType.Null;
                    }

                    if ( this.IsWorseThan(weaponStruct) )
                    {
                        return ComparisonIconType.Worse;
                    }
                    return ComparisonIconType.Null;

                default:
                    return ComparisonIconType.Null;
            }
        }

        #endregion

        #region Enum-Type Things

        public bool WaitingForBoomerangToReturn
        {
            get
            {
                return waitingForBoomerangToReturn;
            }
        }


        public NetID WaitingForBoomerangToReturn_ProjectileNetID
        {
            get
            {
                return waitingForBoomerangToReturn_projectileNetID;
            }
        }


        public void SetWaitingForBoomerangToReturn_True ( NetID projectileNetID )
        {
            waitingForBoomerangToReturn = true;
            waitingForBoomerangToReturn_projectileNetID = projectileNetID;
        }


        public void SetWaitingForBoomerangToReturn_False ()
        {
            waitingForBoomerangToReturn = false;
            waitingForBoomerangToReturn_projectileNetID = NetID.zero;
        }

        #endregion

        #region Accessors: Gameplay

        public override WeaponStruct ThisWeaponStruct
        {
            get
            {
                return this;
            }
        }

        public override Sprite NotificationSprite
        {
            get
            {
                return game.notificationSystem.icon_weapon;
            }
        }

        /// <summary>
        /// The base version only acts for a boomerang whose projectile is still out, shrinking the
        /// weapon's fake projectile to zero scale.
        /// </summary>
        public virtual void ApplyValuesToWeapon ( Weapon weapon )
        {
            // Boomerang
            if ( itemID == InventoryItemID.Weapon_Boomerang && waitingForBoomerangToReturn )
            {
                weapon.ScaleFakeProjectileToZero();
            }
        }

        #endregion

        #region Categories

        protected override void DirtyInventoryCategory()
        {
            game.category_inventoryWeapons.isDirty = true;
        }

        #endregion

        #region Accessors: Gameplay

        public override bool CanBeSoldByPlayer
        {
            get
            {
                // Requires an owner; selling is refused only when the owner holds exactly one
                // weapon, so any other count allows it.
                return ( ParentCreatureStruct.inventoryStruct.GetTotalWeaponStructs(parentNetIDDatabase) != 1 );
            }
        }


        /// <summary>
        /// Strict comparisons, so equal damage is neither better nor worse.
        /// </summary>
        public bool IsBetterThan ( WeaponStruct otherWeaponStruct )
        {
            return ( BaseDamageAsPlayerWeapon > otherWeaponStruct.BaseDamageAsPlayerWeapon );
        }


        public bool IsWorseThan ( WeaponStruct otherWeaponStruct )
        {
            return ( BaseDamageAsPlayerWeapon < otherWeaponStruct.BaseDamageAsPlayerWeapon );
        }

        #endregion

        #region Setters: General

        public void SetWeaponValues ( Element newElement)
        {
            element = newElement;
        }

        #endregion

        #region Accessors: Strings

        public override string Name
        {
            get
            {
                // The name table is chosen by rarity-tier combo, then indexed by nameIndex.
                LanguageString[] elementPairAry = ElementPair.GetLanguageStringArray(this.RarityTierCombo.comboID);
                return elementPairAry[(int)nameIndex].LocalisedString;
            }
        }

        public override ItemNameElementPair ElementPair
        {
            get
            {
                return InventoryItemProfile.GetElementPair(element);
            }
        }

        public override string FancySubtitle
        {
            get
            {
                // Level 15 • Uncommon Weapon
                // Level 15 • Uncommon Spear
                StringBuilder strBuilder = New.StringBuilder(GetString("COMMON_LevelX")).Replace("[number]", (int)(ItemLevel)).Add(" • ");
                if ( RarityTierCombo.tier.HasAnIcon )
                {
                    strBuilder.Add(GetString("Inventory_Subtitle_RarityTierWeapon")).Replace("[tier]", RarityTierCombo.tier.Name);
                }
                else
                {
                    strBuilder.Add(GetString("Inventory_Subtitle_RarityWeapon"));
                }
                return strBuilder.Replace("[rarity]", RarityTierCombo.rarity.Name).ToString();
            }
        }

        #endregion

        #region Accessors: Databasey Things

        public override CategoryItemGroup CategoryItemGroup_Manage
        {
            get
            {
                return db.categoryItemGroup_weapon;
            }
        }


        public override InventoryItem InventoryItemPrefab
        {
            get
            {
                return db.GetWeaponPrefab(this.itemID);
            }
        }


        public override InventoryItemProfile InventoryItemProfile
        {
            get
            {
                return InventoryItemPrefab.profile;
            }
        }

        public override uint BaseDamageAsPlayerWeapon
        {
            get
            {
                // Adds the room-based base damage for the room the item dropped in to the combo's
                // bonus for this item level.
                return Spreadsheet.GetPlayerWeaponBaseDamageExcludingRarityTierCombo(droppedFromRoomNumber) + this.RarityTierCombo.GetBaseDamageForPlayerWeaponItemLevel(ItemLevel);
            }
        }


        public override bool IsEquipped
        {
            get
            {
                CreatureStruct creatureStruct = this.ParentCreatureStruct;
                // False when the item has no owner; otherwise true only when the owner's current
                // main item net ID equals this item's.
                return ( creatureStruct != null && creatureStruct.inventoryStruct.currentMainItemNetID == this.netID );
            }
        }

        #endregion

        #region Enum-Type Things

        public override InventoryItemType ItemType
        {
            get
            {
                return InventoryItemType.Weapon;
            }
        }

        #endregion

        #region Net Support

        /// <summary>
        /// The element arrives as a byte ID resolved through the database. Boomerang fields missing
        /// from the stream keep their current values, so a stream without them does not clear an
        /// in-flight state.
        /// </summary>
        protected override void _ImportValuesFromReader ( NetDataReader reader )
        {
            while ( reader.AvailableBytes > 0 )
            {
                byte b = reader.GetByte();
                switch ( b )
                {
                    case HeaderByte_Element:
                        ElementID elementID = (ElementID)reader.GetByte();
                        this.element = db.GetElementByID(elementID);
                        break;

                    case HeaderByte_WaitingForBoomerangToReturn:
                        this.waitingForBoomerangToReturn = reader.GetBool();
                        break;

                    case HeaderByte_WaitingForBoomerangToReturn_ProjectileNetID:
                        this.waitingForBoomerangToReturn_projectileNetID = new NetID(reader);
                        break;

                    case 255:
                        return;

                    case 0:
                        break;

                    default:
                        Debug.LogError(new StringBuilder("ERROR: WeaponStruct does not have case for byte ").Add(b));
                        break;
                }
            }
        }

        protected override void _AddBytesToWriter ( NetDataWriter writer )
        {
            // The element is always sent; boomerang data goes only while waiting, so a false flag
            // is never written.
            writer.Put(HeaderByte_Element);
            writer.Put((byte)element.id);

            if ( waitingForBoomerangToReturn )
            {
                writer.Put(HeaderByte_WaitingForBoomerangToReturn);
                writer.Put(this.waitingForBoomerangToReturn);
                writer.Put(HeaderByte_WaitingForBoomerangToReturn_ProjectileNetID);
                waitingForBoomerangToReturn_projectileNetID.AddBytesToWriter(writer);
            }

            writer.Put((byte)255);
        }

        #endregion
    }
}
