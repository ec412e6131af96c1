/*
 * Converts a UI obstructor's two corner transforms into screen-space points through the HUD
 * camera; the depth component is dropped when each point is stored as a Vector2.
 */
using UnityEngine;

namespace Tallowmere2
{
    public struct SimpleRect
    {
        public Vector2 bottomLeft;
        public Vector2 topRight;

        public SimpleRect(UIObstructor obstructor)
        {
            Camera hudCamera = Game.Global.hudCamera;
            bottomLeft = hudCamera.WorldToScreenPoint(obstructor.bottomLeftPoint.position);
            topRight = hudCamera.WorldToScreenPoint(obstructor.topRightPoint.position);
        }
    }
}
