/*
 * Tracks a sequence's current phase and whether that phase's one-time start has run. Finishing or
 * skipping moves to a new phase and rearms the start.
 */
namespace Tallowmere2
{
    public class ScriptedSequenceStep
    {
        public bool hasStarted;
        public ushort phase;

        public ScriptedSequenceStep()
        {
            hasStarted = false;
            phase = 0;
        }

        public void Finish()
        {
            hasStarted = false;
            // phase is a ushort, so incrementing past 65535 wraps to 0.
            phase++;
        }

        public void SkipToPhase(ushort newPhase)
        {
            hasStarted = false;
            phase = newPhase;
        }

        /// <summary>
        /// Returns true only on the first read after construction, Finish or SkipToPhase, and that
        /// read consumes it, so reading this property has a side effect.
        /// </summary>
        public bool ShouldStartNow
        {
            get
            {
                if (!hasStarted)
                {
                    hasStarted = true;
                    return true;
                }

                return false;
            }
        }
    }
}
