/*
 * Sums the stun-on-hit chance of kept alterants, capped at 100. HardRecalculate keeps alterants
 * with a positive chance and re-sums them, while SoftRecalculate re-sums only the kept list. Name
 * gives the bare localized label. NameWithDynamicValue shows the chance as a percentage, but
 * reports 100 whenever the current player's main item is a weapon with the arcane element.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
namespace Tallowmere2
{
public class CoreAttribute_ChanceToStunOnHit : CoreAttribute
{
    public byte amount;
    public override CoreAttributeID ID { get { return CoreAttributeID.ChanceToStunOnHit; } }
    public override string Name
    {
        get
        {
            return GetString("CoreAttribute_StunChance");
        }
    }
    public override void HardRecalculate(List<Alterant> trackerAlterants,IAlterantUser alterantUser)
    {
        alterants.Clear();
        foreach (Alterant alterant in trackerAlterants)
        {
            if (alterant.StunOnHitChance > 0)
            {
                alterants.Add(alterant);
            }
        }

        // We don't need scaling as of now, just add them all up
        SoftRecalculate(alterantUser);
    }
    public override void SoftRecalculate(IAlterantUser alterantUser)
    {
        // Sum up
        amount = 0;
        foreach (Alterant alterant in alterants)
        {
            amount += alterant.StunOnHitChance;

            // Stops at the cap: chances of 60 and 50 reach 110, which is set to 100, and any
            // remaining alterants are skipped.
            if (amount >= 100)
            {
                // Doesn't make sense to add more than 100
                amount = 100;
                break;
            }
        }
    }
    public override string NameWithDynamicValue
    {
        get
        {
            StringBuilder nameStringBuilder = new StringBuilder();
            nameStringBuilder.Add(GetString("CoreAttribute_StunChance"));
            byte realAmount;
            // Reads the menu's current player, so the shown value depends on that player's
            // equipped main item as well as this sum.
            InventoryItem weapon = canvasMenu.CurrentPlayer.creature.instantiatedMainInventoryItem;
            if (weapon && weapon is Weapon && weapon.itemStruct.ElementPair.element == db.element_arcane)
            {
                // 100% chance to stun when using an arcane weapon
                realAmount = 100;
            }
            else
            {
                realAmount = amount;
            }
            if (realAmount == 0)
            {
                nameStringBuilder.Replace("[x]",CanvasMenu.WrapStringAsGrey("0%"));
            }
            else
            {
                // A chance of 25 renders as 25% in light blue.
                StringBuilder amountStringBuilder = new StringBuilder();
                nameStringBuilder.Replace(
                    "[x]",
                    amountStringBuilder.Add(realAmount).Add("%").ToString().WrapAsLightBlueForCoreAttribute());
            }
            return nameStringBuilder.ToString();
        }
    }
}
}
