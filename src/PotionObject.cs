/*
 * Empty component type with no behaviour of its own.
 */
namespace Tallowmere2
{
    public class PotionObject : TallowBehaviour
    {
    }
}
