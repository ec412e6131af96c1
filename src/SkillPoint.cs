/*
 * Shows one skill-point pip: ShowDot toggles the dot image and sets the bevel's alpha to 1 when
 * shown or 0.76 when hidden.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class SkillPoint : TallowBehaviour
    {
        [Header("Skill Point")]
        public          Image                                   dot;
        public          Image                                   bevel;
        public          ParticleSystem                          sparkles;

        public void ShowDot(bool show)
        {
            dot.enabled             = show;
            Color bc                = bevel.color;
            bc.a                    = show ? 1.0f : 0.76f;
            bevel.color             = bc;
        }
        public bool IsShowingDot    { get { return dot.enabled; } }
    }
}
