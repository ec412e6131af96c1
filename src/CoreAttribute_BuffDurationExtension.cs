/*
 * Totals the BuffDurationExtension seconds of kept alterants into a localized name.
 * HardRecalculate keeps alterants with a positive value and re-sums them. SoftRecalculate re-sums
 * only the kept list.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
namespace Tallowmere2
{
public class CoreAttribute_BuffDurationExtension : CoreAttribute
{
    public float seconds;
    public override CoreAttributeID ID { get { return CoreAttributeID.BuffDurationExtension; } }
    public override string NameWithDynamicValue
    {
        get
        {
            // The seconds text is built first and then inserted into the name's [x] placeholder.
            StringBuilder secondsStringBuilder = New.StringBuilder(GetString("COMMON_Xsecs")).Replace("[x]",(object)seconds);
            StringBuilder nameStringBuilder = New.StringBuilder(GetString("CoreAttribute_ExtraBuffDuration"));
            // Zero is shown grey with no sign; any other total gets a leading plus, so alterants
            // of 1 and 0.5 show as +1.5 in the seconds format, in light blue.
            if (seconds == 0)
            {
                nameStringBuilder.Replace("[x]",CanvasMenu.WrapStringAsGrey(secondsStringBuilder.ToString()));
            }
            else
            {
                secondsStringBuilder.Insert(0,"+");
                nameStringBuilder.Replace("[x]",secondsStringBuilder.ToString().WrapAsLightBlueForCoreAttribute());
            }
            return nameStringBuilder.ToString();
        }
    }
    public override void HardRecalculate(List<Alterant> trackerAlterants,IAlterantUser alterantUser)
    {
        alterants.Clear();
        foreach (Alterant alterant in trackerAlterants)
        {
            if (alterant.BuffDurationExtension > 0)
            {
                alterants.Add(alterant);
            }
        }

        SoftRecalculate(alterantUser);
    }
    public override void SoftRecalculate(IAlterantUser alterantUser)
    {
        seconds = 0;
        foreach (Alterant alterant in alterants)
        {
            seconds += alterant.BuffDurationExtension;
        }
    }
}
}
