/*
 * A TouchArea that also holds an interact icon image and a scaler for other code to drive.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class TouchArea_Interact : TouchArea
    {
        [Header("TouchArea_Interact")]
        public Image image_interactIcon;
        public Scaler scaler;
    }
}
