/*
 * A five-rank skill whose detail row shows the health restored at each rank as a percentage, two
 * points per rank. It writes and reads no state beyond the points the base class handles.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Life Leech
    /// </summary>
    public class Skill_Lifeleech : Skill
    {
        public override SkillID SkillID
        {
            get
            {
                return SkillID.Lifeleech;
            }
        }

        public override Skill NewSkill()
        {
            return new Skill_Lifeleech();
        }

        public override void _ImportValuesFromReader(LiteNetLib.Utils.NetDataReader reader)
        {
        }

        public override byte MaximumPoints
        {
            get
            {
                return 5;
            }
        }

        private byte GetHealthRestoredForRank(byte rank)
        {
            // Ranks 1 to 5 give 2, 4, 6, 8 and 10, all of which fit the byte cast.
            return (byte)(rank * 2);
        }

        public override SkillDetail[] Details
        {
            get
            {
                var maximumPoints = MaximumPoints;
                string[] pointsInvestedDetails = new string[maximumPoints];

                StringBuilder details = new StringBuilder();
                for (byte i = 0; i < maximumPoints; i++)
                {
                    // One builder is reused, so it is cleared before each rank; without that, the
                    // rank-2 entry would read 2%4%.
                    details.Clear();
                    byte delimeter = (byte)(i + 1);
                    details.Add(GetHealthRestoredForRank(delimeter)).Add("%");
                    pointsInvestedDetails[i] = details.ToString();
                }
                return new SkillDetail[] { new SkillDetail(db.GetLanguageString("Skill_HealthRestored"), pointsInvestedDetails) };
            }
        }
    }
}
