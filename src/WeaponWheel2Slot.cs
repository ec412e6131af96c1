/*
 * One wheel entry shows a weapon's icon, keeping one icon instance per icon id. It moves through
 * its own states: a start delay, then growing from the wheel centre to its target, then visible
 * with a brief 1.3× pop when selected, then shrinking back when the wheel hides. WeaponWheel2 sets
 * the state and timer and also calls Update directly, besides the per-frame call while enabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class WeaponWheel2Slot : TallowBehaviour
    {
        private const float DefaultScale = 1.3f;
        private const float animationDuration = 0.15f;

        #region Fields
        public SpriteRenderer backgroundSpriteRenderer = null;
        public Sprite backgroundSprite_default = null;
        public Sprite backgroundSprite_selected = null;
        public Sprite backgroundSprite_selected_horizontalOnly = null;
        public Sprite backgroundSprite_selected_noArrows = null;

        public Transform radiusPoint = null;

        [Header("Slot")]
        private Dictionary<FakeIconID, FakeIcon> dict_fakeIcons = new Dictionary<FakeIconID, FakeIcon>();
        private FakeIconPool fakeIconPool = new FakeIconPool();

        [Header("Assigned @ Runtime")]
        public WeaponWheel2 weaponWheel2 = null;
        public FakeIcon currentFakeIcon = null;
        public Timer timer = new Timer();
        public WeaponWheel2SlotState state;
        public Vector3 targetLocalPosition;
        public int row;
        public int column;

        private bool animating;
        #endregion

        #region Public
        public void Init(WeaponStruct weaponStruct, bool isSelected)
        {
            //  Deactivate previous
            if (currentFakeIcon)
                currentFakeIcon.SetInactiveIfNeeded();

            // Get fake icon for this weapon - if it doesn't exist yet, create it, and save it.
            FakeIcon prefab = weaponStruct.RightPanelIcon;
            // With no icon prefab the slot logs and returns before choosing a background or
            // activating itself.
            if (!prefab)
            {
                Debug.LogError("ERROR: fakeIconPrefab is null");
                return;
            }

            FakeIcon fakeIcon = null;
            if (!dict_fakeIcons.ContainsKey(prefab.id))
            {
                fakeIcon = fakeIconPool.CreateFakeIcon(prefab, transform);
                fakeIcon.transform.localPosition = Vector3.zero;
                fakeIcon.InitForWeaponWheel2();

                dict_fakeIcons.Add(fakeIcon.id, fakeIcon);
            }
            else
                fakeIcon = dict_fakeIcons[prefab.id];

            //  Show slot
            fakeIcon.SetActiveIfNeeded();
            currentFakeIcon = fakeIcon;

            if (isSelected)
                SetAsSelectedSlot();
            else
                SetAsRegularSlot();

            SetActiveIfNeeded();
        }
        public void SetAsRegularSlot()
        {
            backgroundSpriteRenderer.sprite = backgroundSprite_default;
        }
        public void SetAsSelectedSlot()
        {
            // Several rows use the full selected background; a single row uses the horizontal-only
            // one.
            Sprite sprite = GetAppropriateBackgroundSprite();
            backgroundSpriteRenderer.sprite = sprite;

            // Starts a 0.15 s pop: while Visible, the scale eases from 1.69 (1.3 × 1.3) down to
            // 1.3. The timer is shared with the state machine, so a later SetNewDuration (as in
            // ShowWeaponWheel after Init) replaces it; the slot then just settles at 1.3.
            animating = true;
            timer.SetNewDuration(animationDuration);
            Update();
        }
        Sprite GetAppropriateBackgroundSprite()
        {
            if (weaponWheel2.TotalRows <= 1)
                return backgroundSprite_selected_horizontalOnly;

            return backgroundSprite_selected;
        }
        public void BeginShrinking()
        {
            timer.SetNewDuration(0.1f);
            state = WeaponWheel2SlotState.Shrinking;

            Update();
        }
        /// <summary>
        /// Worked example for Enlarging and Shrinking: at smoothstep progress 0.5 the slot has
        /// scale 0.65 and sits halfway between the wheel centre and targetLocalPosition.
        /// </summary>
        public void Update()
        {
            float percentage;
            switch (state)
            {
                case WeaponWheel2SlotState.Null:
                    break;
                case WeaponWheel2SlotState.Delay:
                    if (timer.IsDone)
                    {
                        // After the stagger delay, the same timer is reused for a 0.1 s grow.
                        timer.SetNewDuration(0.1f);
                        state = WeaponWheel2SlotState.Enlarging;
                    }
                    break;
                case WeaponWheel2SlotState.Enlarging:
                    percentage = timer.PercentageDoneSmoothStep;
                    float scale = Mathf.Lerp(0, DefaultScale, percentage);
                    transform.localScale = new Vector3(scale, scale, scale);
                    transform.localPosition = Vector3.Lerp(Vector3.zero, targetLocalPosition, percentage);

                    if (timer.IsDone)
                    {
                        state = WeaponWheel2SlotState.Visible;
                    }
                    break;
                case WeaponWheel2SlotState.Visible:
                    if (animating)
                    {
                        float scale_toView = Mathf.Lerp(DefaultScale * 1.3f, DefaultScale, timer.PercentageDoneSmoothStep);
                        transform.localScale = new Vector3(scale_toView, scale_toView, scale_toView);

                        if (timer.IsDone)
                        {
                            animating = false;
                        }
                    }
                    break;
                case WeaponWheel2SlotState.Shrinking:

                    percentage = timer.PercentageRemainingSmoothStep;
                    float newScale = Mathf.Lerp(0, DefaultScale, percentage);
                    transform.localScale = new Vector3(newScale, newScale, newScale);
                    transform.localPosition = Vector3.Lerp(Vector3.zero, targetLocalPosition, percentage);

                    if (timer.IsDone)
                    {
                        // The slot stops updating but stays in currentSlots until the next
                        // ShowWeaponWheel returns it to the pool.
                        state = WeaponWheel2SlotState.Null;
                        enabled = false;
                        animating = false;
                    }
                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
