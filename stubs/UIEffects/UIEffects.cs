// Stand-ins for the UI mesh-effect scripts (Bevel, SoftShadow, BetterOutline, ToJOutline, SkewEffect).
// They hold the settings the game sets; the stand-in draws no meshes.
namespace UnityEngine.UI
{
    /// <summary>Light and dark edges on a graphic.</summary>
    public class Bevel : BaseMeshEffect
    {
        public Color highlightColor = new Color(1f, 1f, 1f, 0.5f);
        public Color shadowColor = new Color(0f, 0f, 0f, 0.5f);
    }

    /// <summary>A blurred drop shadow; effectColor comes from Shadow.</summary>
    public class SoftShadow : Shadow { }

    /// <summary>An outline drawn all around a graphic; effectColor comes from Shadow.</summary>
    public class BetterOutline : Shadow { }

    /// <summary>A glowing outline, switched on and off as a behaviour.</summary>
    public class ToJOutline : BaseMeshEffect { }

    /// <summary>Slants a graphic sideways.</summary>
    public class SkewEffect : BaseMeshEffect
    {
        public float Skew { get; private set; }

        public void SetSkew(float newSkew) { Skew = newSkew; }
    }
}
