/*
 * A single menu tab. It shows its profile's localised name, swaps between active and inactive
 * looks when the selected tab changes, sizes itself from language overrides, the profile's custom
 * width or a default, and shows a hover glow while the mouse is over an unselected tab. profile is
 * assigned at runtime, and every method except LateUpdate reads it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Tab : TallowBehaviour
    {
               [HeaderAttribute( "Tab" )]
        public RectTransform   rectTransform;
        public Image           image;
        public Text            text;
        public GameObject      activeContainer;
        public GameObject      inactiveContainer;
        public Scaler          scaler;
        public Transform       bottomLeftPoint;
        public Transform       topRightPoint;
        public Image           mouseHoverGlow;

        [HeaderAttribute( "Assigned @ Runtime" )]
        public TabProfile       profile;

        private const float DefaultWidth = 80.0f;

        public bool ActiveContainerIsActive
        {
            get
            {
                // The tab counts as selected when its active container is shown, and SetColors is
                // what sets that container.
                return this.activeContainer.activeSelf;
            }
        }

        public void UpdateTabText()
        {
            this.text.text = this.profile.languageString_name.LocalisedString;
        }

        /// <summary>
        /// The tab whose profile ID matches newTabID gets the active look and, if animate is set, a
        /// scale animation. Every other tab gets the inactive look and its scale reset, so a tab
        /// that loses the selection does not stay enlarged.
        /// </summary>
        public void SetColors( TabID newTabID,
                               bool  animate )
        {
            if( newTabID == this.profile.tabID )
            {
                this.inactiveContainer.SetInactiveIfNeeded();
                this.activeContainer.SetActiveIfNeeded();
                this.text.color = this.canvasMenu.tabTextColor_active;
                this.image.color = this.canvasMenu.tabImageColor_active;
                if( animate )
                { 
                    this.scaler.BeginScaling();
                }
            }
            else
            {
                this.activeContainer.SetInactiveIfNeeded();
                this.inactiveContainer.SetActiveIfNeeded();
                this.text.color = this.canvasMenu.tabTextColor_inactive;
                this.image.color = this.canvasMenu.tabImageColor_inactive;
                this.scaler.ResetScale();
            }
        }

        /// <summary>
        /// Width is taken in this order: the current language's first override for this parent
        /// group, then the profile's customWidth if it is above zero, then 80. A customWidth of 0
        /// means no custom width.
        /// </summary>
        private float GetWidth( TabGroup parentGroup )
        {
            var tabWidthOverrides = this.game.CurrentLanguage.tabGroupWidthOverrides;
            foreach( var o in tabWidthOverrides )
            {
                if( o.tabGroup == parentGroup )
                { 
                    return o.tabWidth;
                }
            }

            if( this.profile.customWidth > 0 )
            { 
                return this.profile.customWidth;
            }

            return DefaultWidth;
        }

        public void SetWidth( TabGroup parentGroup )
        {
            var sizeDelta = this.rectTransform.sizeDelta;
            sizeDelta.x = this.GetWidth( parentGroup );
            this.rectTransform.sizeDelta = sizeDelta;
        }

        private void LateUpdate()
        {
            //_____ Mouse hover glow _____
            var mouseHoverGlowShouldBeActive = false;
            var mouse = this.device.mouse;
            // The glow is considered only when the mouse is visible and this tab is not selected.
            // The selected tab never glows.
            if( mouse.IsVisible &&
                !this.ActiveContainerIsActive )
            { 
                var hudCamera = this.game.hudCamera;
                // The two corner markers are turned into screen points through the HUD camera,
                // making a screen rectangle to compare with the mouse position.
                var min = hudCamera.WorldToScreenPoint( this.bottomLeftPoint.position );
                var max = hudCamera.WorldToScreenPoint( this.topRightPoint.position );

                if( mouse.position.IsInsideVectors( (Vector2) min, (Vector2) max ) )
                { 
                    mouseHoverGlowShouldBeActive = true;
                }
            }
            // This runs every frame, so the glow switches off as soon as the mouse leaves, hides,
            // or the tab becomes selected.
            this.mouseHoverGlow.SetActiveAsNeeded( mouseHoverGlowShouldBeActive );
        }
    }
}
