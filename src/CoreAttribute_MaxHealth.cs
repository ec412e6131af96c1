/*
 * Shows, in the localised label, the maximum health held by the AlterantTracker passed to the
 * constructor. It reads the value live rather than keeping its own total.
 */
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_MaxHealth : CoreAttribute
    {
        AlterantTracker alterantTracker;

        public CoreAttribute_MaxHealth(AlterantTracker newTracker)
        {
            alterantTracker = newTracker;
        }

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.MaxHealth;
            }
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Add(GetString("CoreAttribute_MaxHealth"));
                uint value = alterantTracker.maxHealth;

                // A value of exactly 15 is drawn in fake gold and any other in light blue. The
                // tracker must be non-null when this runs.
                if (value == 15)
                    stringBuilder.Replace("[x]", value.ToString().WrapAsFakeGoldColorForCoreAttribute());
                else
                    stringBuilder.Replace("[x]", value.ToString().WrapAsLightBlueForCoreAttribute());

                return stringBuilder.ToString();
            }
        }
    }
}
