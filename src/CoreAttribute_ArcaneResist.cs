/*
 * Totals the ArcaneResist of tracked alterants into the localized name, grey for zero and light
 * blue otherwise. HardRecalculate rebuilds the kept list from alterants with a positive
 * ArcaneResist and then re-sums it. SoftRecalculate only re-sums the existing list, so alterants
 * added to the tracker appear only after a hard recalculation.
 */
using System.Text;
using System.Collections.Generic;
namespace Tallowmere2
{
public class CoreAttribute_ArcaneResist : CoreAttribute
{
    public ushort amount;
    public override CoreAttributeID ID { get { return CoreAttributeID.ArcaneResist; } }
    public override string NameWithDynamicValue
    {
        get
        {
            StringBuilder sb = new StringBuilder();
            sb.Add(GetString("CoreAttribute_ArcaneResist"));
            if (amount == 0)
            {
                sb.Replace("[x]",CanvasMenu.WrapStringAsGrey("0"));
            }
            else
            {
                sb.Replace("[x]",amount.ToString().WrapAsLightBlueForCoreAttribute());
            }
            return sb.ToString();
        }
    }
    public override void HardRecalculate(List<Alterant> trackerAlterants,IAlterantUser alterantUser)
    {
        alterants.Clear();
        foreach (Alterant alterant in trackerAlterants)
        {
            if (alterant.ArcaneResist > 0)
            {
                alterants.Add(alterant);
            }
        }

        SoftRecalculate(alterantUser);
    }
    public override void SoftRecalculate(IAlterantUser alterantUser)
    {
        amount = 0;
        foreach (Alterant alterant in alterants)
        {
            // Kept alterants with 3 and 4 give an amount of 7.
            amount += alterant.ArcaneResist;
        }
    }
}
}
