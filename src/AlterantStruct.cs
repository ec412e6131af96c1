/*
 * Declares a TallowClass subclass with no members of its own.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class AlterantStruct : TallowClass
    {
    }
}
