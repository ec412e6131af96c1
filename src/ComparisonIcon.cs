/*
 * Shows one of three comparison badges; Better and New share the better container and differ only
 * in the image colour taken from canvasMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{
    public class ComparisonIcon : TallowBehaviour
    {
        #region Fields

        [Header("Comparison Icon")]
        public GameObject container_worse;
        public GameObject container_neutral;
        public GameObject container_better;
        public Image image_better;
        
        #endregion
        #region Public Methods

        public void Reset()
        {
            container_worse.SetInactiveIfNeeded();
            container_neutral.SetInactiveIfNeeded();
            container_better.SetInactiveIfNeeded();
        }
        public void SetComparisonIcon(ComparisonIconType newID)
        {
            // Hiding all three first leaves only the chosen badge visible after this call; a type
            // with no case here leaves all three hidden.
            Reset();
            switch (newID)
            {
                case ComparisonIconType.Worse:
                    container_worse.SetActive(true);
                    break;
                case ComparisonIconType.Neutral:
                    container_neutral.SetActive(true);
                    break;
                case ComparisonIconType.Better:
                    image_better.color = canvasMenu.compareColor_green;
                    container_better.SetActive(true);
                    break;
                // New reuses the Better badge, tinted blue instead of green.
                case ComparisonIconType.New:
                    image_better.color = canvasMenu.compareColor_blue;
                    container_better.SetActive(true);
                    break;
            }
        }

        #endregion
    }
}
