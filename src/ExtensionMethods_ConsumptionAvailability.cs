/*
 * Turns a ConsumptionAvailability into a localised warning for the two handled values; any other
 * value yields a fixed placeholder string.
 */
namespace Tallowmere2
{
    public static class ExtensionMethods_ConsumptionAvailability
    {
        public static string Message(this ConsumptionAvailability consumptionAvailability)
        {
            switch (consumptionAvailability)
            {
                case ConsumptionAvailability.RoomDoesNotAllowHealing: return Database.Global._GetString("Potion_RoomProhibitsHealing");
                case ConsumptionAvailability.CreatureHasFullHealth: return Database.Global._GetString("Potion_Warning_HealthAlreadyFull");
            }
            // Reached for any value without a case above.
            return "<ConsumptionAvailability.Message>";
        }
    }
}
