/*
 * Declares an empty TallowBehaviour subclass with no members.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class SystemStats : TallowBehaviour
    {
    }
}
