/*
 * Wraps a Unity trail renderer and, on Awake, sets its sorting layer by name from an enum value.
 */
using UnityEngine;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{
    public class TrailRenderer : TallowBehaviour
    {
        #region Fields

        [Header("Trail Renderer")]
        public UnityEngine.TrailRenderer thisTrailRenderer;
        public TrailRendererSortingLayer trailRendererSortingLayer;

        #endregion
        #region Monobehaviour

        public void Awake() => SetSortingLayer();

        #endregion
        #region Public Methods

        public void SetSortingLayer()
        {
            // The enum member's name is used as it stands, so it must match a sorting layer name
            // defined in the project.
            thisTrailRenderer.sortingLayerName = trailRendererSortingLayer.ToString();
        }

        #endregion
    }
}
