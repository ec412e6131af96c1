/*
 * Points toward one creature that is off screen. Each LateUpdate it draws a line from the screen
 * center to the creature's screen position. It tests that line against the four edges of a
 * rectangle inset from the screen border, in the order top, right, bottom, left. The first edge
 * that reports a hit places the marker there and rotates its arrow toward the creature. If no edge
 * reports a hit, or the creature is fully visible or inactive, only the container is hidden. The
 * component destroys its own GameObject once the creature is gone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {
    public class OffscreenIndicator : TallowBehaviour {
        [Header("Offscreen Indicator")]
        public RectTransform thisRectTransform;
        public GameObject container;
        public Image image_avatar, image_triangle;
        public RectTransform arrowPivot;
        public CreatureNameLabel label;

        [Header("Assigned @ Runtime")]
        public Creature creature;

        /// <summary>
        /// Inset in pixels before UI scaling; e.g. an UpscalePercentage of 1.5 gives a 172.5-pixel
        /// margin on every side.
        /// </summary>
        const float FixedMargin = 115f;

        /// <summary>
        /// The indicator object itself is activated, but its visible container stays hidden until
        /// LateUpdate finds an edge hit.
        /// </summary>
        public void OnOffscreenIndicatorInstantiated(Creature newCreature) {
            SetCreatureValues(newCreature);
            SetActiveIfNeeded();
            container.SetInactiveIfNeeded();
        }
        public void SetCreatureValues(Creature newCreature) {
            creature = newCreature;
            image_avatar.sprite = creature.body.profile.squarePortrait;
            var creatureStruct = creature.creatureStruct;

            // Only player-owned creatures get a name plus a colored label background and triangle;
            // for other creatures these keep whatever they already show.
            if (creatureStruct.BelongsToAPlayer) {
                var playerStruct = creatureStruct.ParentPlayerStruct;
                label.SetNameLabelText(playerStruct.Name);

                var color = db2.GetCouchCoopPlayerProfile(playerStruct.playerColorID).creatureLabelBackgroundColor;
                label.SetBackgroundColor(color);
                image_triangle.color = color;
            }
        }
        /// <summary>
        /// Runs in LateUpdate so it reads positions after this frame's Update calls.
        /// </summary>
        private void LateUpdate() {
            if (!creature) {
                Destroy(gameObject);
                return;
            }
            var body = creature.body;

            if (body.IsCompletelyVisible || !creature.gameObject.activeSelf) {
                container.SetInactiveIfNeeded();
                return;
            }
            var screenCenterPoint = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            // Converted to pixel coordinates so the line can be compared with the pixel-based edge
            // corners.
            var creatureCenterPoint = (Vector2)game.MainUnityCamera.WorldToScreenPoint(body.centerPoint.position);

            var lineAPoint_pixelScreenCenter = screenCenterPoint;
            var lineAPoint_pixelCreatureCenter = creatureCenterPoint;

            var topLeftPoint = TopLeftPoint;
            var TopRightPoint = this.TopRightPoint;

            var lineBPoint_pixelTopLeft = topLeftPoint;
            var lineBPoint_pixelTopRight = TopRightPoint;

            if (DisplayAtIntersection(lineAPoint_pixelScreenCenter, lineAPoint_pixelCreatureCenter, lineBPoint_pixelTopLeft, lineBPoint_pixelTopRight))
                return;

            // Each later test reuses the same line and swaps in the next edge's two corners,
            // walking clockwise around the rectangle.
            topLeftPoint = this.TopRightPoint;
            var bottomRightPoint = BottomRightPoint;

            lineBPoint_pixelTopRight = topLeftPoint;
            var lineBPoint_pixelBottomRight = bottomRightPoint;

            if (DisplayAtIntersection(lineAPoint_pixelScreenCenter, lineAPoint_pixelCreatureCenter, lineBPoint_pixelTopRight, lineBPoint_pixelBottomRight))
                return;

            bottomRightPoint = BottomRightPoint;
            var bottomLeftPoint = BottomLeftPoint;

            lineBPoint_pixelBottomRight = bottomRightPoint;
            var lineBPoint_pixelBottomLeft = bottomLeftPoint;

            if (DisplayAtIntersection(lineAPoint_pixelScreenCenter, lineAPoint_pixelCreatureCenter, lineBPoint_pixelBottomRight, lineBPoint_pixelBottomLeft))
                return;

            bottomLeftPoint = BottomLeftPoint;
            topLeftPoint = this.TopLeftPoint;

            lineBPoint_pixelBottomLeft = bottomLeftPoint;
            lineBPoint_pixelTopLeft = topLeftPoint;

            if (DisplayAtIntersection(lineAPoint_pixelScreenCenter, lineAPoint_pixelCreatureCenter, lineBPoint_pixelBottomLeft, lineBPoint_pixelTopLeft))
                return;

            // No edge reported a hit, so the marker is hidden for this frame.
            container.SetInactiveIfNeeded();
        }
        /// <summary>
        /// Corners are recomputed on every call from the current screen size and UI scale, so they
        /// follow resolution or scale changes.
        /// </summary>
        Vector2 TopLeftPoint {
            get {
                var screenMargin = FixedMargin * game.option_uiScale.UpscalePercentage;
                return new Vector2(screenMargin, Screen.height - screenMargin); ;
            }
        }
        Vector2 TopRightPoint {
            get {
                var screenMargin = FixedMargin * game.option_uiScale.UpscalePercentage;
                return new Vector2(Screen.width - screenMargin, Screen.height - screenMargin); ;
            }
        }
        Vector2 BottomRightPoint {
            get {
                var screenMargin = FixedMargin * game.option_uiScale.UpscalePercentage;
                return new Vector2(Screen.width - screenMargin, screenMargin);
            }
        }
        Vector2 BottomLeftPoint {
            get {
                var screenMargin = FixedMargin * game.option_uiScale.UpscalePercentage;
                return new Vector2(screenMargin, screenMargin); ;
            }
        }

        /// <summary>
        /// Returns whether the center-to-creature line meets this edge segment, so the caller stops
        /// at the first edge hit.
        /// </summary>
        bool DisplayAtIntersection(Vector2 lineAPoint_pixelScreenCenter, Vector2 lineAPoint_pixelCreatureCenter, Vector2 lineBPointA, Vector2 lineBPointB) {
            var camera = game.MainUnityCamera;
            var lineAPoint_unitScreenCenter = (Vector2)camera.ScreenToWorldPoint(lineAPoint_pixelScreenCenter);
            var lineAPoint_unitCreatureCenter = (Vector2)camera.ScreenToWorldPoint(lineAPoint_pixelCreatureCenter);

            var lineBPoint_unitA = (Vector2)camera.ScreenToWorldPoint(lineBPointA);
            var lineBPoint_unitB = (Vector2)camera.ScreenToWorldPoint(lineBPointB);

            Math.GetIntersectionPoint(out var line1MeetsSegment2, out var pixelScreenIntersection, lineAPoint_pixelScreenCenter, lineAPoint_pixelCreatureCenter, lineBPointA, lineBPointB);
            if (line1MeetsSegment2) {

                var margin = FixedMargin * game.option_uiScale.UpscalePercentage;
                var aP = thisRectTransform.anchoredPosition;
                // The clamp keeps the marker inside the inset rectangle even if the computed
                // intersection lands slightly outside it.
                aP.x = Mathf.Clamp(pixelScreenIntersection.x, margin, Screen.width - margin);
                aP.y = Mathf.Clamp(pixelScreenIntersection.y, margin, Screen.height - margin);
                thisRectTransform.anchoredPosition = aP;

                container.SetActiveIfNeeded();

                // The arrow is rotated about the z axis by the angle of the center-to-creature
                // line, so it points at the creature.
                var rotation = Math.GetNiceAngle(lineAPoint_pixelScreenCenter, lineAPoint_pixelCreatureCenter);
                arrowPivot.localEulerAngles = new Vector3(0, 0, rotation);
            }
            return line1MeetsSegment2;
        }
    }
}
