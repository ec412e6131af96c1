/*
 * A body part that forwards instantiation, start, resume and return-to-container to its bloat
 * module, which ignores collisions with players from instantiation on.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Gib_BodyPart_Bloat : Gib_BodyPart
    {
        [Header("Gib_BodyPart_Bloat")]
        public BloatGibModule bloatGibModule;

        public override void _OnInstantiated()
        {
            bloatGibModule.IgnoreCollisionWithPlayers();
        }

        protected override void __OnStart()
        {
            bloatGibModule.OnStart();
        }

        protected override void __OnResume()
        {
            bloatGibModule.OnResume();
        }

        protected override void __OnReturnToGibContainer()
        {
            bloatGibModule.SetInactiveIfNeeded();
        }
    }
}
