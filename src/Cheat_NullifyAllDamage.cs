/*
 * A serializable on/off cheat that adds no fields to Cheat.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Cheat_NullifyAllDamage : Cheat
    {
    }
}
