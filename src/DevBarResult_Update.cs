/*
 * Blends the confirmation border colour by the timer's smoothed progress and disables itself when
 * the timer ends, leaving the border shown.
 */
using UnityEngine;

namespace Tallowmere2
{
    public partial class DevBarResult : TallowBehaviour
    {
        private void Update()
        {
            confirmationBorder.color = Color.Lerp(color_confirmationBorderGreen, color_confirmationBorderNull, confirmationBorderTimer.PercentageDoneSmoothStep);
            if (confirmationBorderTimer.IsDone)
                enabled = false;
        }
    }
}
