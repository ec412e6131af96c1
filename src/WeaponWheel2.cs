/*
 * Builds and runs an on-screen weapon picker placed just above the creature. ShowWeaponWheel
 * returns old slots to a pool, lays the creature's weapons out in rows and staggers each slot's
 * grow-in. ProcessWeaponWheelInput moves the selection by number key or direction, and each
 * selection immediately equips that weapon. currentSlots and weaponStructs share indices, which
 * SelectSlot relies on. HideWeaponWheel removes the using-wheel state and then either deactivates
 * at once or shrinks the slots and fades out, while Update follows the creature and advances the
 * fade.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Tallowmere2
{
    public class WeaponWheel2 : TallowBehaviour
    {
        public const float fadeDuration = 0.1f;

        #region Fields
        [Header("Weapon Wheel 2")]
        public WeaponWheel2Slot slotPrefab = null;
        /// <summary>
        /// Shown slots in creation order, which matches weaponStructs, so one index finds a slot
        /// and its weapon.
        /// </summary>
        public List<WeaponWheel2Slot> currentSlots = new List<WeaponWheel2Slot>();
        /// <summary>
        /// Pool of hidden slots that CreateSlot reuses, taking from the end, before it instantiates
        /// any new one.
        /// </summary>
        public List<WeaponWheel2Slot> availableSlots = new List<WeaponWheel2Slot>();
        public Transform rotationHelper = null;
        public Transform rotationHelperCarrot = null;
        public Timer timer = new Timer();

        public float carrotY_default;
        public float carrotY_increment;
        /// <summary>
        /// Sampled from 0 at a row's first slot to 1 at its last; half its value is added to each
        /// slot's height, curving the row.
        /// </summary>
        public AnimationCurve yCurve;

        [Header("Assigned @ Runtime")]
        public WeaponWheel2State state = WeaponWheel2State.Null;
        public Creature creature = null;

        /// <summary>
        /// Selected slot; stays null unless the equipped weapon gets a slot or the player picks
        /// one.
        /// </summary>
        private WeaponWheel2Slot currentSlot = null;
        private List<WeaponStruct> weaponStructs = new List<WeaponStruct>();
        /// <summary>
        /// Maps a row number (1 is the bottom) to that row's slots, left to right; rebuilt on every
        /// show.
        /// </summary>
        private Dictionary<int, List<WeaponWheel2Slot>> dict_row_slots = new Dictionary<int, List<WeaponWheel2Slot>>();
        private int totalRows = 0;
        #endregion

        #region Init
        private void Awake()
        {
            rotationHelperCarrot.SetInactiveIfNeeded();
            slotPrefab.SetInactiveIfNeeded();
        }
        #endregion

        #region Computed Properties
        public int TotalRows => totalRows;
        public bool IsShowing => gameObject.activeSelf;
        public bool IsBeingNavigated => state == WeaponWheel2State.Visible || state == WeaponWheel2State.BecomingVisible;
        #endregion

        #region Public
        public void ShowWeaponWheel()
        {
            if (!creature.CurrentState.allowWeaponWheelNavigation)
                return;

            dict_row_slots.Clear();

            this.currentSlot = null;

            // Puts the creature into the using-weapon-wheel state, which HideWeaponWheel removes
            // again.
            CreatureState.AffectCreature(db.creatureState_usingWeaponWheel, creature, -1);

            //  Clear slots
            while (currentSlots.Count > 0)
            {
                int i = currentSlots.Count - 1;
                WeaponWheel2Slot slot = currentSlots[i];
                slot.SetInactiveIfNeeded();

                // Removing from the end avoids shifting the list; every previous slot ends up
                // hidden in the pool.
                currentSlots.RemoveAt(i);
                availableSlots.Add(slot);
            }

            float uiScale = game.option_uiScale.UpscalePercentage;
            // The whole wheel is scaled by the UI scale, and slot spacing below is multiplied by
            // it too.
            transform.localScale = new Vector3(uiScale, uiScale, uiScale);

            weaponStructs = creature.creatureStruct.inventoryStruct.GetWeaponStructs(game.currentGameStruct.netIDDatabase);
            int totalWeapons = weaponStructs.Count;

            totalRows = 1;
            int weaponsThisRow = totalWeapons;
            // Rows hold 5 weapons when there are exactly 7, otherwise 6; six or fewer weapons stay
            // in one row. Example: 7 gives two rows of 5 and 2 rather than 6 and 1; 13 gives
            // ceil(13/6) = 3 rows of 6, 6 and 1.
            int weaponsPerRowIfNotJustOneRow = totalWeapons == 7 ? 5 : 6;
            if (totalWeapons > weaponsPerRowIfNotJustOneRow)
            {
                weaponsThisRow = weaponsPerRowIfNotJustOneRow;
                totalRows = Mathf.CeilToInt(totalWeapons / (float)weaponsThisRow);
            }

            float horizontalOffset = 1.3f * uiScale;

            int totalItemsCreated = 0;
            float delay = 0.01f;

            //  Goes starting at the total highest row, and goes down in order.
            for (int row = totalRows; row > 0; row--)
            {
                // Rows are filled top first, so the earliest weapons land in the highest row and
                // row 1 takes the remainder. With no weapons, row 1 gets zero slots.
                List<WeaponWheel2Slot> slotsThisRow = new List<WeaponWheel2Slot>();
                dict_row_slots.Add(row, slotsThisRow);

                //  The bottom row takes whatever weapons remain.
                //  Other rows follow [weaponsPerRowIfNotJustOneRow]
                if (row == 1)
                    weaponsThisRow = totalWeapons - totalItemsCreated;

                // Half this span is subtracted from every x to centre the row: with an offset of
                // 1.3, three slots sit at -1.3, 0 and 1.3.
                float positionPadding = (weaponsThisRow - 1) * horizontalOffset;

                for (int weaponIndex = 0; weaponIndex < weaponsThisRow; weaponIndex++)
                {
                    WeaponStruct weaponStruct = weaponStructs[totalItemsCreated];

                    WeaponWheel2Slot slot = CreateSlot(weaponStruct);

                    //  Compute local position
                    float localX = horizontalOffset * weaponIndex - positionPadding * 0.5f;
                    // Height rises with the row number; at UI scale 1, row 1 is 1.04 (1.3 × 0.8)
                    // above the centre and row 2 is 2.08.
                    float localY = horizontalOffset * 0.8f * row;
                    // For a one-slot row, InverseLerp(0, 0, 0) returns 0, so a lone slot uses the
                    // curve's start value.
                    localY += yCurve.Evaluate(Mathf.InverseLerp(0, weaponsThisRow - 1, weaponIndex)) * 0.5f;

                    Transform slotTransform = slot.transform;
                    // Placed in world space around the wheel; the resulting local position becomes
                    // the target that the slot grows toward from the centre.
                    slotTransform.position = new Vector3(transform.position.x + localX, transform.position.y + localY, 0);
                    slot.targetLocalPosition = slotTransform.localPosition;

                    slot.state = WeaponWheel2SlotState.Delay;
                    // Staggered start: the nth slot created, counting from 0, waits 0.01 + 0.01 ×
                    // n seconds, so the fifth waits 0.05 s.
                    slot.timer.SetNewDuration(0.01f + (delay * (totalItemsCreated)));
                    slot.enabled = true;
                    slotTransform.localScale = Vector3.zero;

                    // Row and column feed up/down navigation in SelectSlotForNewRow.
                    slot.row = row;
                    slot.column = weaponIndex;

                    slotsThisRow.Add(slot);

                    //  Update it now, because it SHOULD have values.
                    slot.Update();

                    totalItemsCreated++;

                    if (totalItemsCreated >= totalWeapons)
                        break;
                }

                // The inner break only ends the current row; this also ends the row loop once
                // every weapon has a slot.
                if (totalItemsCreated >= totalWeapons)
                    break;
            }

            enabled = true;
            state = WeaponWheel2State.BecomingVisible;
            timer.SetNewDuration(fadeDuration);
            SetActiveIfNeeded();    // Make sure we're active!
            Update();               // So there's no 1-frame delay, if there's a delay of 0. (Note: this happens)

            db.weaponWheel2_sound_open.PlaySoundEffect();
        }
        /// <summary>
        /// Takes the last pooled slot, or instantiates the prefab under the prefab's own parent and
        /// links it to this wheel. It appends the slot to currentSlots, and makes it currentSlot
        /// when it holds the equipped weapon.
        /// </summary>
        WeaponWheel2Slot CreateSlot(WeaponStruct weaponStruct)
        {
            WeaponWheel2Slot slot;

            int availableCount = availableSlots.Count;
            if (availableCount > 0)
            {
                int j = availableCount - 1;
                slot = availableSlots[j];
                availableSlots.RemoveAt(j);
            }
            else
            {
                slot = Instantiate(slotPrefab, slotPrefab.transform.parent);
                slot.weaponWheel2 = this;
            }

            slot.transform.SetAsLastSibling();  //  Put it on the bottom so it shows behind whatever it's overlapping
            currentSlots.Add(slot);

            bool isSelected = weaponStruct.netID == creature.creatureStruct.inventoryStruct.currentMainItemNetID;
            slot.Init(weaponStruct, isSelected);

            if (isSelected)
                this.currentSlot = slot;

            return slot;
        }
        /// <summary>
        /// Handles one frame of input and takes at most one action, checking number keys first,
        /// then left, right, up and down.
        /// </summary>
        public void ProcessWeaponWheelInput(Player player)
        {
            //  1: Can we use number keys to change weapons?  If we can, and we're spamming a number key, we'll change to the appropriate weapon.
            if (player.CanUseNumberKeysToChangeWeapons)
            {
                KeyCode[] numberCodes = canvasMenu.numberKeyCodesForTabs;
                int length = numberCodes.Length;
                for (int i = 0; i < length; ++i)
                {
                    KeyCode keyCode = numberCodes[i];

                    //  If we're pressing the key down...
                    if (keyCode.IsDown())
                    {
                        //  ...and we have at least i + 1 slots, then we select that slot.
                        //     Otherwise, we don't bother with the input at all.
                        //  EX: If we spam 3 but we only have 2 weapons, we'll do nothing.
                        if ((currentSlots.Count - 1) >= i)
                        {
                            // Slot i is the i-th created, counting from the left end of the top
                            // row, not the bottom.
                            SelectSlot(currentSlots[i]);
                        }
                        return;
                    }
                }
            }

            // The directional moves below index into currentSlots, so an empty wheel stops here.
            if (currentSlots.Count == 0)
                return;

            // try move left
            if (player.itemGridLeft.isHeld_repeatTickThisFrame)
            {
                // Left and right step through creation order, crossing from a row's end to the
                // next row down. With nothing selected, IndexOf gives -1: left becomes -2 and
                // wraps to the last slot, while right becomes 0.
                int index = currentSlots.IndexOf(currentSlot) - 1;
                if (index < 0)
                    index = currentSlots.Count - 1;

                WeaponWheel2Slot newSlot = currentSlots[index];
                SelectSlot(newSlot);

                return;
            }

            // try move right
            if (player.itemGridRight.isHeld_repeatTickThisFrame)
            {
                int index = currentSlots.IndexOf(currentSlot) + 1;
                if (index >= currentSlots.Count)
                    index = 0;

                WeaponWheel2Slot newSlot = currentSlots[index];
                SelectSlot(newSlot);

                return;
            }

            // try move up
            if (player.itemGridUp.isHeld_repeatTickThisFrame)
            {
                // Up and down wrap between row 1 and the top row. With no slot selected, up goes
                // to row 1 and down to the top row.
                int newRow = (currentSlot != null ? currentSlot.row : 0) + 1;
                // dict_row_slots.Count equals totalRows, so moving up from the top row wraps to
                // row 1.
                if (newRow > dict_row_slots.Count)
                    newRow = 1;

                SelectSlotForNewRow(newRow);
                return;
            }

            // try move down
            if (player.itemGridDown.isHeld_repeatTickThisFrame)
            {
                int newRow = (currentSlot != null ? currentSlot.row : 1) - 1;
                if (newRow < 1)
                    newRow = dict_row_slots.Count;

                SelectSlotForNewRow(newRow);
                return;
            }
        }
        /// <summary>
        /// Picks the slot in newRow nearest the current slot's x. An exact x match wins first;
        /// otherwise the nearest slot on the left is compared with the first slot on the right.
        /// Distance is 2D, so the curve's height offsets count. Example: going down from the middle
        /// of a five-slot row to a two-slot row picks the left slot.
        /// </summary>
        void SelectSlotForNewRow(int newRow)
        {
            if (currentSlot == null)
            {
                SelectSlot(dict_row_slots[newRow][0]);
                return;
            }

            List<WeaponWheel2Slot> slotsThisRow = dict_row_slots[currentSlot.row];
            List<WeaponWheel2Slot> slotsNewRow = dict_row_slots[newRow];

            Vector2 targetLocalPosition = currentSlot.targetLocalPosition;
            float targetLocalPosition_x = targetLocalPosition.x;

            // If there's an item in the row above/below us that is at our same X - 0 tolerance, we choose that one
            foreach (WeaponWheel2Slot slot in slotsNewRow)
            {
                if (slot.targetLocalPosition.x == targetLocalPosition_x)
                {
                    SelectSlot(slot);
                    return;
                }
            }

            WeaponWheel2Slot slotLeft = null;
            WeaponWheel2Slot slotRight = null;  // The one just to the right of us

            // Else, choose the item whose X is closest to us, but without going past us
            foreach (WeaponWheel2Slot slot in slotsNewRow)
            {
                // The row's first, leftmost slot seeds slotLeft even if it lies right of the
                // current x. Any later slot between it and the current x replaces it.
                if (!slotLeft)
                {
                    slotLeft = slot;
                    continue;
                }

                Vector2 slotTargetLocalPosition = slot.targetLocalPosition;
                float slotTargetLocalPosition_x = slotTargetLocalPosition.x;
                if (slotTargetLocalPosition_x > slotLeft.targetLocalPosition.x && slotTargetLocalPosition_x < targetLocalPosition_x)
                {
                    slotLeft = slot;
                }
                else if (slotTargetLocalPosition_x > targetLocalPosition_x && !slotRight)
                {
                    slotRight = slot;
                }
            }

            // With nothing to the right, or the current slot centred at x 0, the left candidate is
            // chosen.
            if (slotRight == null || targetLocalPosition_x == 0)
            {
                SelectSlot(slotLeft);
                return;
            }
            else
            {
                float distanceLeftFromCurrentPosition = Vector2.Distance(targetLocalPosition, slotLeft.targetLocalPosition);
                float distanceRightFromCurrentPosition = Vector2.Distance(targetLocalPosition, slotRight.targetLocalPosition);

                // Only a strictly closer right slot wins; an equal distance falls through to the
                // left one.
                if (distanceRightFromCurrentPosition < distanceLeftFromCurrentPosition)
                {
                    SelectSlot(slotRight);
                    return;
                }
            }

            SelectSlot(slotLeft);
        }
        /// <summary>
        /// Moves the highlight and equips the matching weapon, looked up through the slot's index
        /// in currentSlots.
        /// </summary>
        void SelectSlot(WeaponWheel2Slot newSlot)
        {
            currentSlot?.SetAsRegularSlot();

            newSlot.SetAsSelectedSlot();
            currentSlot = newSlot;

            int i = currentSlots.IndexOf(newSlot);
            WeaponStruct weaponStruct = weaponStructs[i];

            CreatureStruct creatureStruct = creature.creatureStruct;
            bool updateLastWeaponNetID = true;
            bool ignoreHolsterSwapProgress = false;
            creatureStruct.AcquireOrEquipInventoryItemStruct(weaponStruct, updateLastWeaponNetID, ignoreHolsterSwapProgress);
        }
        #endregion

        #region Update
        /// <summary>
        /// Runs while enabled and not paused. Keeps the wheel 0.4 above the creature's body centre
        /// and moves the show or hide state on when its timer finishes; a finished hide disables
        /// and deactivates the object.
        /// </summary>
        void Update()
        {
            if (Time.timeScale <= 0)
                return;

            Vector2 creatureBodyCenterPoint = creature.body.centerPoint.position;
            transform.position = new Vector2(creatureBodyCenterPoint.x, creatureBodyCenterPoint.y + 0.4f);

            switch (state)
            {
                case WeaponWheel2State.Null:
                    break;
                case WeaponWheel2State.BecomingVisible:
                    float inPercentage = timer.PercentageDoneSmoothStep;
                    if (timer.IsDone)
                    {
                        state = WeaponWheel2State.Visible;
                        break;
                    }

                    break;
                case WeaponWheel2State.BecomingHidden:
                    float outPercentage = timer.PercentageRemainingSmoothStep;
                    if (timer.IsDone)
                    {
                        state = WeaponWheel2State.Null;
                        enabled = false;
                        gameObject.SetInactiveIfNeeded();
                        break;
                    }
                    break;
                case WeaponWheel2State.Visible:
                    break;
                default:
                    break;
            }
        }
        public void HideWeaponWheel(bool hideImmediately)
        {
            // A repeated gradual hide during a fade-out is ignored, so the timer and close sound
            // don't restart; an immediate hide always proceeds and skips the shrink and sound.
            if (state == WeaponWheel2State.BecomingHidden && hideImmediately == false)
                return;

            creature.RemoveCreatureState(CreatureStateID.UsingWeaponWheel);

            if (hideImmediately)
            {
                state = WeaponWheel2State.Null;
                enabled = false;
                gameObject.SetInactiveIfNeeded();
                return;
            }

            timer.SetNewDuration(fadeDuration);
            state = WeaponWheel2State.BecomingHidden;

            enabled = true;
            Update();   //  So there's no 1-frame delay, if there's a delay of 0. (Note: this happens)
            foreach (WeaponWheel2Slot slot in currentSlots)
            {
                // Each slot shrinks over 0.1 s on its own timer, the same length as fadeDuration.
                slot.BeginShrinking();
            }

            db.weaponWheel2_sound_close.PlaySoundEffect();
        }
        #endregion

    }
}
