/*
 * Base for dev commands listed in the dev bar and the debug category. ExecuteCommand refuses while
 * the device is online. Otherwise it shows the cheat lines and calls _ExecuteCommand, whose
 * default flips isEnabled for toggleable commands, calls _OnExecute and reports success.
 * Subclasses override _OnExecute to add an action, or _ExecuteCommand to decide success
 * themselves.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class DevCommand : TallowBehaviour
    {
        [Header("Dev Command")]
        public LanguageString languageString_name;
        [Header("Show in debug category?")]
        public bool showInDebugCategory = false;
        [Header("Toggleable?")]
        public bool canBeEnabled;
        public bool isEnabled;



        public virtual string Name
        {
            get
            {
                // Unity's bool conversion treats a missing or destroyed language string as false.
                // That case gives the placeholder name and logs a warning.
                if (languageString_name)
                    return languageString_name.LocalisedString;

                Debug.LogWarning("WARNING: DevCommand.Name: " + gameObject.name + ": languageString_name is null.", gameObject);
                return "<DevCommand.Name>";
            }
        }

        public virtual void CreateCategoryItemsForCategory(Category category)
        {
            category.CreateCategoryItem("dev command", new Action_ExecuteDevCommand(this)).itemGroup = db.categoryItemGroup_dev;
        }

        public bool ExecuteCommand()
        {
            if (device.IsOnline)
            {
                Debug.LogWarning("Can't use cheats because device is online.");
                return false;
            }

            // The cheat lines are shown before the command runs, so they appear even when the
            // command then returns false.
            game.cheatLinesCanvas.ShowCheatLines();
            return _ExecuteCommand();
        }

        public virtual bool _ExecuteCommand()
        {
            if (canBeEnabled)
                isEnabled = !isEnabled;

            _OnExecute();
            return true;
        }

        public virtual void _OnExecute()
        {

        }

        /// <summary>
        /// Adds or replaces the modifier on the creature's main item, then passes that item back
        /// through AcquireOrEquipInventoryItemStruct. Returns false when the player has no creature
        /// or the creature has no main item.
        /// </summary>
        protected bool AddModifierToHumanPlayerCreature(Player humanPlayer, ItemModifier newModifier)
        {
            Creature creature = humanPlayer.creature;
            if (creature)
            {
                InventoryItemStruct mainItemStruct = creature.creatureStruct.MainItemStruct;
                if (mainItemStruct != null)
                {
                    mainItemStruct.AddOrReplaceItemModifier(newModifier);
                    creature.creatureStruct.AcquireOrEquipInventoryItemStruct(mainItemStruct, true, false);
                    return true;
                }
            }

            return false;
        }
    }
}
