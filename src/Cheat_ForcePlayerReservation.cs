/*
 * An on/off cheat adding nothing to the base Cheat class.
 */
namespace Tallowmere2
{
    public class Cheat_ForcePlayerReservation : Cheat
    {
    }
}
