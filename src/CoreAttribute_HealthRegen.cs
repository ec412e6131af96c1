/*
 * Renders the health regeneration per tick into the localised label, reading it live from the
 * AlterantTracker given at construction. It keeps no total of its own and overrides neither
 * recalculation method.
 */
using System.Text;

namespace Tallowmere2
{
    public class CoreAttribute_HealthRegen : CoreAttribute
    {
        /// <summary>
        /// Must be non-null by the time the label is read, since the getter dereferences it without
        /// a check.
        /// </summary>
        AlterantTracker alterantTracker;

        public CoreAttribute_HealthRegen(AlterantTracker newTracker)
        {
            alterantTracker = newTracker;
        }

        public override CoreAttributeID ID
        {
            get
            {
                return CoreAttributeID.HealthRegen;
            }
        }

        public override string NameWithDynamicValue
        {
            get
            {
                StringBuilder stringBuilder = New.StringBuilder(GetString("CoreAttribute_HealthRegen"));
                uint numericValue = alterantTracker.healthRegenPerTick;

                // Zero is shown as a grey "0". Other values pass through NumberFormatter before
                // the light-blue wrap.
                if (numericValue == 0)
                {
                    stringBuilder.Replace("[x]", CanvasMenu.WrapStringAsGrey("0"));
                }
                else
                {
                    stringBuilder.Replace("[x]", NumberFormatter.FormatNumber(numericValue).WrapAsLightBlueForCoreAttribute());
                }

                return stringBuilder.ToString();
            }
        }
    }
}
