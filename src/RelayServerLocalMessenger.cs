/*
 * Declares an empty behaviour that adds nothing beyond what TallowBehaviour provides.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class RelayServerLocalMessenger : TallowBehaviour
    {

    }
}
