/*
 * A three-rank skill whose knockback profile is looked up from the database by rank, with no
 * profile at zero points. Its detail row lists each rank's knockback strength name. It adds no
 * bytes to its network form beyond what the base class writes.
 */
using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Knockback
    /// </summary>
    public class Skill_Knockback : Skill
    {
        public override SkillID SkillID
        {
            get
            {
                return SkillID.Knockback;
            }
        }

        public override Skill NewSkill()
        {
            return new Skill_Knockback();
        }

        public override void _ImportValuesFromReader(LiteNetLib.Utils.NetDataReader reader)
        {
        }

        public override byte MaximumPoints
        {
            get
            {
                return 3;
            }
        }

        /// <summary>
        /// At 0 points this returns null, so an unlearned skill gives no knockback; ranks 1 to 3
        /// map directly to profiles.
        /// </summary>
        public override KnockbackProfile KnockbackProfile
        {
            get
            {
                if (pointsInvested == 0)
                {
                    return null;
                }
                else
                {
                    return GetKnockbackProfileForRank(pointsInvested);
                }
            }
        }

        private KnockbackProfile GetKnockbackProfileForRank(byte rank)
        {
            // This relies on KnockbackProfileID values 1, 2 and 3 matching the ranks, because the
            // rank byte is cast directly to the ID.
            return db.GetKnockbackProfile((KnockbackProfileID)rank);
        }

        public override SkillDetail[] Details
        {
            get
            {
                var maximumPoints = MaximumPoints;
                string[] pointsInvestedDetails = new string[maximumPoints];
                for (byte i = 0; i < maximumPoints; i++)
                {
                    // Rows start at rank 1, so index 0 shows the rank-1 profile name and index 2
                    // shows the rank-3 name.
                    byte delimeter = (byte)(i + 1);
                    var attributeProfile = GetKnockbackProfileForRank(delimeter);
                    pointsInvestedDetails[i] = attributeProfile.Name;
                }
                return new SkillDetail[] { new SkillDetail(db.GetLanguageString("Skill_KnockbackStrength"), pointsInvestedDetails) };
            }
        }
    }
}
