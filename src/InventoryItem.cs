/*
 * Base component for an item a creature carries, with virtual hooks for shields, potions, updates,
 * movement and equipping that do nothing or return neutral values until a subclass overrides them.
 * OnBecameEquipped is the shared equip path: it resets the transform, updates a player's HUD,
 * plays feedback, then runs the two protected hooks and activates the object. OnModifiersChanged
 * reuses that path. The creature and itemStruct fields are set at runtime, and the equip path
 * needs creature to be set.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class InventoryItem : TallowBehaviour
    {
        [Header("Inventory Item")]
        public InventoryItemID itemID;
        public InventoryItemProfile profile;

        [Header("Sprite Hit Flasher")]
        public SpriteHitFlasher spriteHitFlasher;

        [Header("Alterant Extension")]
        public AlterantExtension alterantExtension;

        /// <summary>
        /// The typed accessors below return null or false here, so callers can ask for a weapon,
        /// shield or staff module without casting; only subclasses return themselves.
        /// </summary>
        virtual public StaffModule StaffModule
        {
            get
            {
                return null;
            }
        }

        virtual public void OnShieldBecameRaised()
        {
        }

        virtual public void OnShieldBecameLowered()
        {
        }

        virtual public void OnCreatureBeganDrinkingPotion()
        {
        }

        virtual public void OnCreatureIsDrinkingPotion()
        {
        }

        virtual public void OnCreatureFinishedDrinkingPotion()
        {
        }

        [Header("Assigned @ Runtime")]
        public Creature creature;
        /// <summary>
        /// Link from this item to its owning creature's data; BelongsToAPlayer walks through it.
        /// </summary>
        public InventoryItemStruct itemStruct;

        virtual public void ResetToDefaultState()
        {
        }

        /// <summary>
        /// A neutral value of 1 leaves movement speed unchanged; subclasses return other values to
        /// slow or speed up the carrier.
        /// </summary>
        virtual public float MovementSpeedAdjustment
        {
            get
            {
                return 1.0f;
            }
        }

        virtual public bool CreatureCanFlip
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Returns false whenever the item struct or its parent creature struct is missing, so
        /// items not attached to a creature never count as a player's.
        /// </summary>
        public bool BelongsToAPlayer
        {
            get
            {
                if (itemStruct == null)
                {
                    return false;
                }
                CreatureStruct cs = itemStruct.ParentCreatureStruct;
                if (cs == null)
                {
                    return false;
                }
                return cs.BelongsToAPlayer;
            }
        }

        /// <summary>
        /// A change to the modifiers runs the whole equip path again, so a player's HUD refreshes
        /// and the hop and sound can play again.
        /// </summary>
        public void OnModifiersChanged()
        {
            OnBecameEquipped();
        }

        virtual public void OnUpdate()
        {
        }

        virtual public bool CreatureCanSpin
        {
            get
            {
                return true;
            }
        }

        public Creature ParentCreature
        {
            get
            {
                return creature;
            }
        }

        virtual public string ActionString
        {
            get
            {
                return "<InventoryItem.ActionString>";
            }
        }

        virtual public bool IsWeapon
        {
            get
            {
                return false;
            }
        }

        virtual public bool IsShield
        {
            get
            {
                return false;
            }
        }

        virtual public Weapon ThisWeapon
        {
            get
            {
                return null;
            }
        }

        virtual public RangedWeapon ThisRangedWeapon
        {
            get
            {
                return null;
            }
        }

        virtual public Shield ThisShield
        {
            get
            {
                return null;
            }
        }

        public void OnBecameEquipped()
        {
            // Resets the scale and rotation that the item may have had before it was parented to
            // the creature.
            transform.localScale = Vector3.one;
            transform.localRotation = Quaternion.identity;

            // HUD updates and equip feedback happen only for creatures controlled by a player.
            if (creature.player)
            {
                // While the quasi-modal canvas state is on the stack, the HUD call is given
                // ForceFalse; otherwise Inherit is passed.
                ForceBool useGameState_usingQuasiModalCanvasStackIsOnStack = db2.gameState_usingQuasiModalCanvas.IsOnStack ? ForceBool.ForceFalse : ForceBool.Inherit;
                creature.player.hud.SetInventoryItem(creature, useGameState_usingQuasiModalCanvasStackIsOnStack);

                if (game.CanPlayMinorSoundEffects)
                {
                    // The hop and the equip sound are both gated by the minor-sound check; a
                    // profile with no equip sound skips only the sound.
                    creature.body.hopper.Hop();
                    SoundEffectProfile onEquipSound = profile.onEquipSound;
                    if (onEquipSound)
                    {
                        onEquipSound.PlaySoundEffect();
                    }
                }
            }

            // The two hooks run in order after the shared setup and before the object is
            // activated, so subclasses see the reset transform.
            _OnBecameEquipped();
            __OnBecameEquipped();
            SetActiveIfNeeded();
        }

        virtual protected void _OnBecameEquipped()
        {
        }

        virtual protected void __OnBecameEquipped()
        {
        }

        public void OnBecameUnequipped()
        {
            _OnBecameUnequipped();
            __OnBecameUnequipped();
        }

        virtual protected void _OnBecameUnequipped()
        {
        }

        virtual protected void __OnBecameUnequipped()
        {
        }

        virtual public void OnParentCreatureBecameGibbed()
        {
        }

        /// <summary>
        /// The base class destroys the object; pooled subclasses can override this to recycle it.
        /// </summary>
        virtual public void ReturnToPool()
        {
            Destroy(gameObject);
        }
    }
}
