/*
 * Shows a row of SkillPoint pips. The row grows by cloning the first pip, then only the first
 * maxPoints pips are shown, and the first investedPoints of those are filled. SetSprite sets the
 * dot sprite on every pip. GreatestInvestedPoint walks from the start and returns the last filled
 * pip before the first empty one. For example, with max 5 and invested 2, pips 0 and 1 are filled,
 * pips 2 to 4 are empty, and any pips beyond 5 are hidden.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
    public class SkillPointGroup : TallowBehaviour
    {
        [Header("SkillPointGroup")]
        public SkillPointGroupType                      groupType;
        public List<SkillPoint>                         skillPoints             = new List<SkillPoint>();

        public void SetSprite(Sprite sprite)
        {
            foreach (var skillPoint in skillPoints)
            {
                skillPoint.dot.sprite = sprite;
            }
        }
        public void ShowSkillPoints(byte investedPoints, byte maxPoints)
        {
            if (skillPoints.Count < maxPoints)
            {
                if (groupType == SkillPointGroupType.Default)
                {
                    // The colour is set on the template before cloning, so clones copy it; this
                    // happens only in Default groups, and only when the row has to grow. Both this
                    // and the cloning need at least one pip in the list.
                    skillPoints[0].dot.color = db.skillPointDotColor;
                }

                while (skillPoints.Count < maxPoints)
                {
                    SkillPoint skillPointTemplate = skillPoints[0];
                    var skillPoint = UnityEngine.Object.Instantiate(skillPointTemplate, skillPointTemplate.transform.parent);
                    skillPoints.Add(skillPoint);
                }
            }
            for (byte i = 0; i < skillPoints.Count; ++i)
            {
                var skillPoint = skillPoints[i];
                if (i < maxPoints)
                {
                    skillPoint.ShowDot(i < investedPoints);
                    skillPoint.SetActiveIfNeeded();
                }
                else
                {
                    skillPoint.SetInactiveIfNeeded();
                }
            }
            // The group itself is activated on every call, even when maxPoints is 0.
            SetActiveIfNeeded();
        }

        // Helper Getter(s).
        public SkillPoint GreatestInvestedPoint
        {
            // Returns the first pip when none are filled, and throws on an empty list.
            get
            {
                SkillPoint skillPoint = skillPoints[0];
                foreach (var s in skillPoints)
                {
                    if (s.IsShowingDot)
                    {
                        skillPoint = s;
                    }
                    else
                    {
                        break;
                    }
                }
                return skillPoint;
            }
        }
    }
}
