/*
 * Blacksmith menu entries for forging a random weapon, forging a specific weapon and upgrading a
 * weapon. Each one supplies its own title.
 */
namespace Tallowmere2
{
    public class Action_Blacksmith_ForgeRandomWeapon : Action
    {
        /// <summary>
        /// The player this forge entry is for, set by the constructor.
        /// </summary>
        public Player forPlayer;
        public Action_Blacksmith_ForgeRandomWeapon(Player newPlayer) { forPlayer = newPlayer; }
        public override string Title { get { return GetString("Blacksmith_ForgeWeapon"); } }

        public override void ExecuteAction()
        {
        }
    }

    /// <summary>
    /// Entry for one weapon prefab in one element. Its title is the profile's generic name for that
    /// element, and it shows the item icon.
    /// </summary>
    public class Action_Blacksmith_ForgeSpecificWeapon : Action
    {
        public Weapon weaponPrefab;
        public Element element;
        public Action_Blacksmith_ForgeSpecificWeapon(Weapon newWeaponPrefab, Element newElement)
        {
            weaponPrefab = newWeaponPrefab;
            element = newElement;
        }

        public override string Title { get { return weaponPrefab.profile.GetGenericName(element); } }
        public override bool ShowInventoryItemIcon { get { return true; } }

        /// <summary>
        /// Taller than the default 37 to fit the item icon.
        /// </summary>
        public override float MenuItemHeight { get { return 46f; } }
        /// <summary>
        /// Exposes the prefab's profile, which the menu uses for the icon.
        /// </summary>
        public override InventoryItemProfile InventoryItemProfile { get { return weaponPrefab.profile; } }
        public override void ExecuteAction()
        {
        }
    }

    public class Action_Blacksmith_UpgradeWeapon : Action
    {
        /// <summary>
        /// The player whose weapon the entry refers to, set by the constructor.
        /// </summary>
        public Player forPlayer;
        public Action_Blacksmith_UpgradeWeapon(Player newPlayer) { forPlayer = newPlayer; }
        public override string Title { get { return GetString("Blacksmith_UpgradeWeapon"); } }
        public override void ExecuteAction()
        {
        }
    }
}
