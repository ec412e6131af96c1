namespace Tallowmere2
{
    using UnityEngine;
    
    public class TitleScreenLetter : TallowBehaviour
    {
        [Header("Title Screen Letter")]
        public Scaler scaler;
        public Canvas childCanvas;
        
        [Header("Assigned @ Runtime")]
        public bool hasBegunScaling;         // Whether or not we have zoomed
        /// <summary>
        /// Reset by SetState_RevealingLetters, which sets the staggered start delay.
        /// </summary>
        public Timer timer = new Timer();    // Single-use delay before zoom
    }
}
