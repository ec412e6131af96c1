/*
 * Each instance drives one row of a modifier list, and a pool recycles the rows. Every public
 * SetFor method writes the row's text into text_name and copies it to text_hidden. Most of them
 * also append it to a shared hidden StringBuilder. Each one calls a SetBullet method, which runs
 * Reset to clear earlier styling, then applies a colour profile and any sizing of its own. For
 * canvas menu rows, OnInstantiatedForCanvasMenuPanel must run before the first Reset, because
 * Reset restores the bullet position it records. The pool hands rows out from availableDivs or
 * clones the prefab, and takes all current rows back at once.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Tallowmere2
{

    /// <summary>
    /// Row component for one modifier line. A recycled row keeps its previous state until a SetFor
    /// method runs SetBullet and, through it, Reset.
    /// </summary>
    public class ModifierUIDiv : TallowBehaviour
    {
        //  Components ====================================================================
        [Header("Modifier UI Modifier Div")]
        public ModifierUIGroup parentGroup;
        public Text text_name;
        public RectTransform rectTransform_name;
        public Text text_extra;
        public Image image;
        public Text text_hidden;
        public SkewEffect skewEffect;
        public RectTransform containerForPadding;

        [Header("Bottom Point for ModifierUI Height Calculation")]
        public Transform bottomPoint;
        [Header("Bullets")]
        public RectTransform bulletContainer;
        public Image bulletBackground;
        public Image bulletDot;
        public Image sword;
        public Image heart;
        public Image goldCoin;

        [Header("Comparison")]
        public Text text_forComparison_hidden;
        public Image compareIcon_better;
        public Image compareIcon_worse;
        public Text text_forComparison_rightSideNumber;
        public RectTransform rectTransform_forComparison_rightSideNumber;

        [Header("Gold Value")]
        public Text text_goldValue_hidden;

        //  Assigned @ Runtime ============================================================
        [Header("Assigned @ Runtime")]
        public Vector2 bulletContainerDefaultAnchoredPositionForCanvasMenu;


        /// <summary>
        /// With the padding container's anchoredPosition y at -2.5, the compact rows used by
        /// SetForElement and SetForInspectForDetails sit 2.5 units lower than usual.
        /// </summary>
        private const float TopPaddingForSmallDivs = -2.5f;


        /// <summary>
        /// One-time setup for rows in the canvas menu panel. The icon nudges add to the current
        /// positions, so a second call would shift them again. Setting containerForPadding to null
        /// makes every later SetTopPadding do nothing for these rows.
        /// </summary>
        public void OnInstantiatedForCanvasMenuPanel()
        {
            int fontSize = 16;
            SetFontSize(fontSize);

            // Only rows that have the comparison objects get the font change and the icon offsets:
            // better icon up 3, worse icon right 1 and up 2.
            if (text_forComparison_hidden)
            {
                text_forComparison_hidden.fontSize = fontSize;
                RectTransform rtBetter = compareIcon_better.GetComponent<RectTransform>();
                Vector2 anchoredPosition = rtBetter.anchoredPosition;
                anchoredPosition.y += 3;
                rtBetter.anchoredPosition = anchoredPosition;

                RectTransform rtWorse = compareIcon_worse.GetComponent<RectTransform>();
                anchoredPosition = rtWorse.anchoredPosition;
                anchoredPosition.x += 1;
                anchoredPosition.y += 2;
                rtWorse.anchoredPosition = anchoredPosition;
            }

            Vector2 newBulletContainerAnchoredPosition = bulletContainer.anchoredPosition;
            newBulletContainerAnchoredPosition.x = -10;
            bulletContainer.anchoredPosition = newBulletContainerAnchoredPosition;
            // Reset moves the bullet container back to this x = -10 position, undoing per-row
            // changes such as SetBullet_Sword's (-10, -10) or the y = -8 used for element rows.
            bulletContainerDefaultAnchoredPositionForCanvasMenu = newBulletContainerAnchoredPosition;

            containerForPadding = null;
        }


        /// <summary>
        /// Returns the row to its base look. Every SetBullet method calls it first, so the styling
        /// that a SetFor method applies afterwards wins.
        /// </summary>
        private void Reset()
        {
            bulletBackground.SetInactiveIfNeeded();
            sword.SetInactiveIfNeeded();
            heart.SetInactiveIfNeeded();

            // The gold value label is checked before use, so rows without one can still be reset.
            if (text_goldValue_hidden)
            {
                text_goldValue_hidden.SetInactiveIfNeeded();
            }

            ResetCompareStuff();

            // Canvas menu rows use size 16 with the name at the origin. Other groups use size 15
            // with the name 31 units to the right, leaving room for the bullet.
            if (parentGroup.id == ModifierUIGroupID.CanvasMenuPanel)
            {
                SetFontSize(16);
                rectTransform_name.anchoredPosition = Vector2.zero;
                bulletContainer.anchoredPosition = bulletContainerDefaultAnchoredPositionForCanvasMenu;
            }
            else
            {
                SetFontSize(15);
                rectTransform_name.anchoredPosition = new Vector2(31, 0);
            }

            // Clears the skew and the top padding that SetForInspectForDetails and SetForElement
            // may have left on a reused row.
            skewEffect.SetSkew(0);
            SetTopPadding(0);
        }
        private void SetFontSize(int size)
        {
            text_name.fontSize = size;
            text_hidden.fontSize = size;
        }
        /// <summary>
        /// Does nothing when no padding container is assigned, or after
        /// OnInstantiatedForCanvasMenuPanel has cleared it.
        /// </summary>
        private void SetTopPadding(float amount)
        {
            if (containerForPadding)
            {
                containerForPadding.anchoredPosition = new Vector2(0, amount);
            }
        }

        /// <summary>
        /// Rows without the comparison text are skipped entirely. The right-side number is optional
        /// even on rows that have it.
        /// </summary>
        private void ResetCompareStuff()
        {
            if (text_forComparison_hidden)
            {
                text_forComparison_hidden.text = "";
                compareIcon_better.SetInactiveIfNeeded();
                compareIcon_worse.SetInactiveIfNeeded();
                text_forComparison_rightSideNumber?.SetInactiveIfNeeded();
            }
        }

        /// <summary>
        /// The -14 x offset overrides both positions Reset can set, pulling the text left where no
        /// bullet is shown.
        /// </summary>
        private void SetBullet_None()
        {
            Reset();
            rectTransform_name.anchoredPosition = new Vector2(-14, 0);
        }
        /// <summary>
        /// In the canvas menu the sword bullet container moves to (-10, -10). The next Reset puts
        /// it back at the stored default.
        /// </summary>
        private void SetBullet_Sword()
        {
            Reset();
            if (parentGroup.id == ModifierUIGroupID.CanvasMenuPanel)
            {
                bulletContainer.anchoredPosition = new Vector2(-10, -10);
            }
            sword.SetActiveIfNeeded();
        }
        private void SetBullet_Heart()
        {
            Reset();
            heart.SetActiveIfNeeded();
        }
        private void SetBullet_Dot()
        {
            Reset();
            bulletBackground.SetActiveIfNeeded();
        }

        /// <summary>
        /// The better icon takes the caller's colour, green for an upgrade or blue for a new slot.
        /// The right-side number uses the same colour and is raised by 1.
        /// </summary>
        private void SetCompareIcon_Better(string rightSideNumberString, Color newColor)
        {
            ResetCompareStuff();
            // Copies the visible line into the comparison text, presumably so it can take the same
            // width as the name.
            text_forComparison_hidden.text = text_name.text;
            compareIcon_better.color = newColor;
            compareIcon_better.gameObject.SetActive(true);
            SetCompareIconRightSideNumber(rightSideNumberString, newColor, true);
        }
        /// <summary>
        /// The worse icon keeps the colour it already has and passes it on to the right-side
        /// number, which stays at y = 0.
        /// </summary>
        private void SetCompareIcon_Worse(string rightSideNumberString)
        {
            ResetCompareStuff();
            text_forComparison_hidden.text = text_name.text;
            compareIcon_worse.gameObject.SetActive(true);
            SetCompareIconRightSideNumber(rightSideNumberString, compareIcon_worse.color, false);
        }
        /// <summary>
        /// Shows the number only when the text object exists and the string is not empty. Otherwise
        /// the number stays as ResetCompareStuff left it: hidden.
        /// </summary>
        private void SetCompareIconRightSideNumber(string newString, Color newColor, bool isGreenOrBlue)
        {
            if (text_forComparison_rightSideNumber && Has.Length(newString))
            {
                text_forComparison_rightSideNumber.text = newString;
                text_forComparison_rightSideNumber.color = newColor;
                text_forComparison_rightSideNumber.gameObject.SetActive(true);

                Vector2 pos = rectTransform_forComparison_rightSideNumber.anchoredPosition;
                pos.y = isGreenOrBlue ? 1 : 0;
                rectTransform_forComparison_rightSideNumber.anchoredPosition = pos;
            }
        }

        /// <summary>
        /// The text is set before SetBullet_None, which is fine because Reset never touches
        /// text_name.text. The final size of 15 overrides the 16 that Reset gives canvas menu rows.
        /// </summary>
        public void SetForFlavour(string flavour, StringBuilder sbHidden)
        {
            text_name.text = flavour;
            // Each hidden line gets the text, a trailing run of spaces and a newline. Most SetFor
            // methods repeat this pattern.
            sbHidden.Add(text_name.text).Add("           ").AddNewLine();
            SetBullet_None();
            ApplyColors(db.modifierColorProfile_brownFlavour);
            text_hidden.text = text_name.text;
            SetFontSize(15);
        }

        /// <summary>
        /// Overrides the name position set by Reset and SetBullet. It is used for the large-number
        /// lines in the canvas menu.
        /// </summary>
        public void MoveTransformUp()
        {
            rectTransform_name.anchoredPosition = new Vector2(2, 7);
        }
        /// <summary>
        /// Shows the damage line and, for buying or selling, compares it with the equipped item's
        /// attack power.
        /// </summary>
        public void SetForAttackPower(uint itemDamage, StringBuilder sbHidden, uint equippedItemAttackPower, InventoryActionIntention intention)
        {
            SetBullet_Sword();

            StringBuilder sb = new StringBuilder();
            if (parentGroup.id == ModifierUIGroupID.CanvasMenuPanel)
            {
                // Canvas menu rows show the number at size 26, for example "<size=26>12</size> "
                // followed by the label. Other groups show "+12 " followed by the label.
                sb.Add("<size=26>").Add(itemDamage).Add("</size> ").Add(GetString("COMMON_AttackPower"));
                MoveTransformUp();
            }
            else
            {
                sb.Add("+").Add(itemDamage).Add(" ").Add(GetString("COMMON_AttackPower"));
            }
            text_name.text = sb.ToString();
            ApplyColors(db.modifierColorProfile_whiteText);
            text_hidden.text = text_name.text;

            // Each subtraction takes the smaller value from the larger, so the unsigned difference
            // cannot wrap.
            uint difference;
            // Buying with equipped attack 9: an item at 12 shows a green better icon with "3", and
            // an item at 7 shows a worse icon with "2". An item at 9 shows no icon. With nothing
            // equipped (0), a blue "New" is shown.
            if (intention == InventoryActionIntention.Buying)
            {
                if (equippedItemAttackPower > 0)
                {
                    if (itemDamage > equippedItemAttackPower)
                    {
                        difference = itemDamage - equippedItemAttackPower;
                        SetCompareIcon_Better(difference.ToString(), canvasMenu.compareColor_green);
                    }
                    else if (itemDamage < equippedItemAttackPower)
                    {
                        difference = equippedItemAttackPower - itemDamage;
                        SetCompareIcon_Worse(difference.ToString());
                    }
                }
                else
                {
                    SetCompareIcon_Better(GetString("COMMON_New"), canvasMenu.compareColor_blue);
                }
            }
            else if (intention == InventoryActionIntention.Selling)
            {
                // When selling, only a loss is marked. An item below the equipped value shows
                // worse, and higher or equal values show nothing.
                if (equippedItemAttackPower > 0)
                {
                    if (itemDamage < equippedItemAttackPower)
                    {
                        difference = equippedItemAttackPower - itemDamage;
                        SetCompareIcon_Worse(difference.ToString());
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same layout and comparison rules as SetForAttackPower, with two differences.
        /// Buying with no equipped health shows no "New" marker. Selling skips the equipped &gt; 0
        /// check, but with equipped health 0 no unsigned health can be lower, so no icon appears.
        /// </summary>
        public void SetForHealth(uint itemHealth, StringBuilder sbHidden, uint equippedItemHealth, InventoryActionIntention intention)
        {
            SetBullet_Heart();

            if (parentGroup.id == ModifierUIGroupID.CanvasMenuPanel)
            {
                text_name.text = New.StringBuilder("<size=26>").Add(itemHealth).Add("</size> ").Add(GetString("COMMON_Health")).ToString();
                MoveTransformUp();
            }
            else
            {
                text_name.text = New.StringBuilder("+").Add(itemHealth).Add(" ").Add(GetString("COMMON_Health")).ToString();
            }
            ApplyColors(db.modifierColorProfile_whiteText);
            text_hidden.text = text_name.text;

            uint difference;
            if (intention == InventoryActionIntention.Buying)
            {
                if (equippedItemHealth > 0)
                {
                    if (itemHealth > equippedItemHealth)
                    {
                        difference = itemHealth - equippedItemHealth;
                        SetCompareIcon_Better(difference.ToString(), canvasMenu.compareColor_green);
                    }
                    else if (itemHealth < equippedItemHealth)
                    {
                        difference = equippedItemHealth - itemHealth;
                        SetCompareIcon_Worse(difference.ToString());
                    }
                }
            }
            else if (intention == InventoryActionIntention.Selling)
            {
                if (itemHealth < equippedItemHealth)
                {
                    difference = equippedItemHealth - itemHealth;
                    SetCompareIcon_Worse(difference.ToString());
                }
            }
        }

        public void SetForWhiteText(string theString, StringBuilder sbHidden)
        {
            text_name.text = theString;
            sbHidden.Add(text_name.text).Add("           ").AddNewLine();
            SetBullet_None();
            ApplyColors(db.modifierColorProfile_whiteText);
            text_hidden.text = text_name.text;
        }
        /// <summary>
        /// Quantity lines use their own colour profile and a smaller size of 14.
        /// </summary>
        public void SetForQuantity(string theString, StringBuilder sbHidden)
        {
            text_name.text = theString;
            sbHidden.Add(text_name.text).Add("           ").AddNewLine();
            SetBullet_None();
            ApplyColors(db.modifierColorProfile_quantity);
            SetFontSize(14);
            text_hidden.text = text_name.text;
        }

        /// <summary>
        /// The rank is passed through so the detail can format its numbers for the skill's current
        /// rank.
        /// </summary>
        public void SetForSkillDetail(SkillDetail detail, byte currentRank, StringBuilder sbHidden)
        {
            text_name.text = detail.GetNameAndNumbersAsString(currentRank);
            sbHidden.Add(text_name.text).Add("           ").AddNewLine();
            SetBullet_Dot();
            ApplyColors(db.modifierColorProfile_default);
            text_hidden.text = text_name.text;
        }

        /// <summary>
        /// Builds a line from a label, five spaces and the price in the profile's extra-text
        /// colour. For example, a price of 250 appears as the label, then the colour tag, "250" and
        /// a closing tag.
        /// </summary>
        public void SetForGoldValue(uint price, StringBuilder sbHidden, InventoryActionIntention intention, bool sellOne)
        {
            ModifierColorProfile cp = db.modifierColorProfile_goldValue;

            string middleText = null;
            if (intention == InventoryActionIntention.Buying)
            {
                middleText = GetString("Merchant_PurchaseFor");
            }
            else if (intention == InventoryActionIntention.Selling)
            {
                if (sellOne)
                {
                    middleText = GetString("Merchant_SellOneFor");
                }
                else
                {
                    middleText = GetString("Merchant_SellFor");
                }
            }
            text_name.text = New.StringBuilder(middleText).Add("     ").Add(cp.extraTextColor.ToColorTag()).Add(price).AddClosingColorTag().ToString();
            sbHidden.Add(text_name.text).Add("           ").AddNewLine();
            // SetBullet_None runs Reset, which hides the gold value label. The label is turned
            // back on just below.
            SetBullet_None();
            ApplyColors(cp);
            text_hidden.text = text_name.text;
            // The separate label holds only the middle text, without the coloured price, and is
            // sized 17 to match the name.
            text_goldValue_hidden.text = middleText;
            text_goldValue_hidden.SetActiveIfNeeded();
            int fontSize = 17;
            SetFontSize(fontSize);
            text_goldValue_hidden.fontSize = fontSize;
        }

        /// <summary>
        /// text_extra is hidden before ApplyColors, so its colour is left unchanged. An element
        /// without its own profile falls back to the default profile.
        /// </summary>
        public void SetForElement(Element element, StringBuilder sbHidden)
        {
            text_name.text = element.languageString_nameDamage.LocalisedString.ToUpper();
            text_extra.SetInactiveIfNeeded();
            sbHidden.Add(text_name.text).Add("           ").AddNewLine();
            SetBullet_Dot();
            ApplyColors(element.modifierColorProfile ? element.modifierColorProfile : db.modifierColorProfile_default);
            text_hidden.text = text_name.text;
            // Lowers the bullet container to y = -8 to fit the smaller size-13 text. The next
            // Reset on a canvas menu row restores the stored default.
            Vector2 newAnchoredPosition = bulletContainer.anchoredPosition;
            newAnchoredPosition.y = -8;
            bulletContainer.anchoredPosition = newAnchoredPosition;
            SetFontSize(13);
            SetTopPadding(TopPaddingForSmallDivs);
        }

        /// <summary>
        /// The hidden text gets only two spaces and no newline, so anything appended later
        /// continues on the same hidden line.
        /// </summary>
        public void SetForInspectForDetails(StringBuilder sbHidden)
        {
            StringBuilder sb = New.StringBuilder(GetString("Interactable_InspectForDetails")).AddThreeDots();
            text_name.text = sb.ToString().ToUpper();
            text_extra.SetInactiveIfNeeded();
            sbHidden.Add(text_name.text).Add("  ");
            SetBullet_Dot();
            ApplyColors(db.modifierColorProfile_inspectForDetails);
            text_hidden.text = text_name.text;
            Vector2 newAnchoredPosition = bulletContainer.anchoredPosition;
            newAnchoredPosition.y = -8;
            bulletContainer.anchoredPosition = newAnchoredPosition;
            SetFontSize(13);
            // The 0.4 skew and the top padding last until the next Reset clears them.
            skewEffect.SetSkew(0.4f);
            // Sets the parent group's panel size delta to (0, 54), which changes the whole panel
            // and not just this row.
            parentGroup.panel_rectTransform.sizeDelta = new Vector2(0, 54);
            SetTopPadding(TopPaddingForSmallDivs);
        }
        public void SetForItemTier(ItemTier tier, StringBuilder sbHidden)
        {
            // Tier names are upper-cased. A tier without a colour profile uses the default
            // profile.
            text_name.text = tier.Name.ToUpper();
            text_extra.SetInactiveIfNeeded();
            sbHidden.Add(text_name.text).Add("           ").AddNewLine();
            SetBullet_Dot();
            ApplyColors(tier.modifierColorProfile ? tier.modifierColorProfile : db.modifierColorProfile_default);
            text_hidden.text = text_name.text;
            Vector2 newAnchoredPosition = bulletContainer.anchoredPosition;
            newAnchoredPosition.y = -8;
            bulletContainer.anchoredPosition = newAnchoredPosition;
            SetFontSize(13);
        }

        public void SetForItemModifier(ItemModifier itemModifier, StringBuilder sbHidden)
        {
            text_name.text = itemModifier.ShortStringForInventoryItem;
            text_extra.SetInactiveIfNeeded();
            sbHidden.Add(text_name.text).Add("           ").AddNewLine();
            SetBullet_Dot();
            ApplyColors(itemModifier.ModifierColorProfile);
            text_hidden.text = text_name.text;
        }

        /// <summary>
        /// Potion lines use the heart bullet, and the raw string goes to both the visible and
        /// hidden text.
        /// </summary>
        public void SetForPotionInfo(string potionInfo, StringBuilder sbHidden)
        {
            text_name.text = potionInfo;
            text_extra.SetInactiveIfNeeded();

            sbHidden.Add(potionInfo).Add("           ");

            // The hidden line ends in a newline only when the device is online or the
            // forced-reservation cheat is on. Otherwise, text appended later continues on the same
            // hidden line.
            if (device.IsOnline || game.cheat_forcePlayerReservation.isEnabled)
            {
                sbHidden.AddNewLine();
            }

            SetBullet_Heart();
            ApplyColors(db.modifierColorProfile_whiteText);
            text_hidden.text = potionInfo;
        }

        /// <summary>
        /// Hides this row's image. CreateDiv turns it back on when the row is reused.
        /// </summary>
        public void HideLineImage()
        {
            image.SetInactiveIfNeeded();
        }

        /// <summary>
        /// The visible text starts with a run of spaces, but the hidden text and the hidden builder
        /// get the reservation string without that prefix. No newline is added.
        /// </summary>
        public void SetForPlayerReservation(string reservationString, StringBuilder sbHidden)
        {
            text_name.text = New.StringBuilder("           ").Add(reservationString).ToString();
            text_extra.SetInactiveIfNeeded();
            sbHidden.Add(reservationString).Add("           ");
            SetBullet_None();
            ApplyColors(db.modifierColorProfile_whiteText);
            text_hidden.text = reservationString;
            SetFontSize(14);
        }

        /// <summary>
        /// The extra text is coloured only while it is active. This is why several SetFor methods
        /// hide it before calling here.
        /// </summary>
        private void ApplyColors(ModifierColorProfile colorProfile)
        {
            text_name.color = colorProfile.mainTextColor;
            if (text_extra.gameObject.activeSelf)
            {
                text_extra.color = colorProfile.extraTextColor;
            }
            bulletDot.color = colorProfile.bulletColor;
        }
    }

    /// <summary>
    /// Pools ModifierUIDiv rows. A row is in currentDivs while shown and in availableDivs once
    /// returned. Every new instance is a clone of divPrefab under the prefab's own parent.
    /// </summary>
    [System.Serializable]
    public class ModifierUIDivPool : TallowClass
    {
        [Header("Div Pool")]
        public ModifierUIDiv divPrefab;

        public List<ModifierUIDiv> availableDivs = new List<ModifierUIDiv>();
        public List<ModifierUIDiv> currentDivs = new List<ModifierUIDiv>();


        /// <summary>
        /// Hides the template so it never shows as a row, then takes back every current row.
        /// </summary>
        public void DisablePrefabsAndReturnDivsToPool()
        {
            divPrefab.SetInactiveIfNeeded();
            ReturnDivsToPool();
        }
        /// <summary>
        /// Removing from the end of the list avoids shifting elements. Each returned row is
        /// deactivated but keeps its content until it is set up again.
        /// </summary>
        public void ReturnDivsToPool()
        {
            while (currentDivs.Count > 0)
            {
                int index = currentDivs.Count - 1;
                ModifierUIDiv div = currentDivs[index];
                currentDivs.RemoveAt(index);
                availableDivs.Add(div);
                div.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Reuses the most recently returned row when there is one. Otherwise it clones the prefab,
        /// which starts with the prefab's active state and is activated at the end.
        /// </summary>
        public ModifierUIDiv CreateDiv()
        {
            ModifierUIDiv div;
            if (availableDivs.Count > 0)
            {
                int index = availableDivs.Count - 1;
                div = availableDivs[index];
                availableDivs.RemoveAt(index);
                // Moving the reused row to the last sibling keeps the layout order the same as the
                // order rows were created.
                div.transform.SetAsLastSibling();
            }
            else
            {
                div = Object.Instantiate(divPrefab, divPrefab.transform.parent);
            }
            // Turns the row image back on, in case HideLineImage hid it during an earlier use.
            Image selectionImage = div.image;
            if (selectionImage)
            {
                selectionImage.SetActiveIfNeeded();
            }
            currentDivs.Add(div);
            div.SetActiveIfNeeded();
            return div;
        }
    }
}
