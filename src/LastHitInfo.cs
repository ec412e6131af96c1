/*
 * Records which item, element and faction landed a hit, built either from raw IDs or from a
 * weapon's item data; both constructors leave the dealing creature's net ID at zero.
 */
namespace Tallowmere2
{
    public struct LastHitInfo
    {
        public InventoryItemID itemID;
        public ElementID elementID;
        public FactionID factionID;
        public NetID creatureThatDealtDamageNetID;

        public LastHitInfo(InventoryItemID newItemID, ElementID newElementID, FactionID newFactionID)
        {
            itemID = newItemID;
            elementID = newElementID;
            factionID = newFactionID;
            creatureThatDealtDamageNetID = NetID.zero;
        }

        public LastHitInfo(Weapon weapon, FactionID newFactionID)
        {
            creatureThatDealtDamageNetID = NetID.zero;
            factionID = newFactionID;

            // A missing weapon still gives a usable record, with item and element set to their
            // Null IDs and only the faction filled.
            if(!weapon)
            {
                itemID = InventoryItemID.Null;
                elementID = ElementID.Null;
                return;
            }

            WeaponStruct wStruct = weapon.itemStruct.ThisWeaponStruct;
            itemID = wStruct.itemID;
            elementID = wStruct.element.id;
        }
    }
}
