/*
 * Shows the base attack power of the AlterantTracker given to the constructor. The value is read
 * each time the name is built, and no recalculation hook is overridden.
 */
using System.Text;
namespace Tallowmere2
{
public class CoreAttribute_BaseDamage : CoreAttribute
{
    private AlterantTracker alterantTracker;

    public CoreAttribute_BaseDamage (AlterantTracker newTracker)
    {
        alterantTracker = newTracker;
    }
    public override CoreAttributeID ID
    {
        get
        {
            return CoreAttributeID.BaseDamage;
        }
    }
    public override string NameWithDynamicValue
    {
        get
        {
            StringBuilder sb = New.StringBuilder(GetString("CoreAttribute_BaseDamage"));
            uint baseDamage = alterantTracker.baseAttackPower;
            // Exactly 1 uses the fake gold colour; any other value, including 0, is shown in light
            // blue.
            if (baseDamage == 1)
            {
                return sb.Replace("[x]", baseDamage.ToString().WrapAsFakeGoldColorForCoreAttribute()).ToString();
            }
            else
            {
                return sb.Replace("[x]", baseDamage.ToString().WrapAsLightBlueForCoreAttribute()).ToString();
            }
        }
    }
}
}
