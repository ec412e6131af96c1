/*
 * One row in the dev bar's result list, holding the command it runs and showing it in default or
 * highlighted colours. After a successful command, its border blends from the green colour to the
 * null colour over 0.25 seconds, driven by the Update in the other partial file.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public partial class DevBarResult : TallowBehaviour
    {
        [Header("Dev Bar Result")]
        public GameObject highlightContainer;
        public Text text_title;
        public Text text_description;
        public Color color_title_default;
        public Color color_description_default;
        public Color color_title_highlighted;
        public Color color_description_highlighted;

        [Header("Confirmation Border")]
        public Image confirmationBorder;
        public Color color_confirmationBorderGreen;
        public Color color_confirmationBorderNull;

        [Header("Assigned @ Runtime")]
        public DevCommand devCommand;



        /// <summary>
        /// Shows or hides the highlight container and switches both text colours between their
        /// default and highlighted values.
        /// </summary>
        public void Highlight(bool highlight)
        {
            if (highlight)
            {
                highlightContainer.SetActiveIfNeeded();

                text_title.color = color_title_highlighted;
                text_description.color = color_description_highlighted;
            }
            else
            {
                highlightContainer.SetInactiveIfNeeded();

                text_title.color = color_title_default;
                text_description.color = color_description_default;
            }
        }
        public Timer confirmationBorderTimer = new Timer();

        public void PlayConfirmationAnimation(ConfirmationColor color)
        {
            // Enabling the component lets Update animate the border. Calling Update directly sets
            // the border colour this frame instead of the next.
            confirmationBorderTimer.SetNewDuration(0.25f);
            enabled = true;

            confirmationBorder.SetActiveIfNeeded();
            Update();
        }

        public void StopConfirmationAnimation()
        {
            // Stops the animation and hides the border. CreateResult calls this so a reused row
            // does not keep a border from earlier use.
            enabled = false;
            confirmationBorder.SetInactiveIfNeeded();
        }
    }
}
