/*
 * Base trigger whose creature-entered hook does nothing unless a subclass overrides it.
 */
namespace Tallowmere2
{
    public class Trigger : TallowBehaviour
    {
        #region Virtual Methods

        public virtual void OnCreatureEnteredTrigger(Creature creature)
        {
        }

        #endregion
    }
}
