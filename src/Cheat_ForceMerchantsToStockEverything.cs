/*
 * A serializable cheat with no fields beyond the inherited flag.
 */
using System;

namespace Tallowmere2
{
    [Serializable]
    public class Cheat_ForceMerchantsToStockEverything : Cheat
    {
    }
}
