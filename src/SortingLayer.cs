/*
 * String constants for sorting layer names, so callers share one spelling for each layer.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class SortingLayer
    {
        public const string LightShieldLowered = "LightShieldLowered";
        public const string LightShieldRaised = "LightShieldRaised";
        public const string Canvas_ContextMenu = "Canvas: ContextMenu";
        public const string Block = "Block";
        public const string BlockFade = "BlockFade";
    }
}
