/*
 * A room modifier whose only effect is to set the EnemyHealthRegen flag to true and supply a
 * localized name. It does not override PopulateIncompatibleModifiers.
 */
namespace Tallowmere2
{
    public class RoomModifier_HealthRegen : RoomModifier
    {
        public override RoomModifierID ID
        {
            get
            {
                return RoomModifierID.HealthRegen;
            }
        }

        public override string Name
        {
            get
            {
                return GetString("RoomModifier_HealthyMonsters");
            }
        }

        public override bool EnemyHealthRegen
        {
            get
            {
                return true;
            }
        }
    }
}
