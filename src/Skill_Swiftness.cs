/*
 * Skill that adds movement speed equal to twice its invested points, up to five points. Details
 * builds one percent string per rank, giving 2%, 4%, 6%, 8% and 10%, under the speed-increase
 * label.
 */
using System.Text;
using LiteNetLib.Utils;

namespace Tallowmere2 {
	public class Skill_Swiftness : Skill {
		
		public override SkillID SkillID {
			get {
				return SkillID.Swiftness; 
			}
		}
		
		public Skill_Swiftness() {
		}
		
		public override Skill NewSkill() {
			return new Skill_Swiftness();
		}
		
		/// <summary>
		/// No skill-specific values are read from the network reader.
		/// </summary>
		public override void _ImportValuesFromReader(NetDataReader reader) {
		}
		
		public override byte MaximumPoints {
			get {
				return 5;
			}
		}
		
		public override sbyte MovementSpeedAdjustment {
			get {
				return GetMovementSpeedAdjustmentForRank(pointsInvested);
			}
		}
		
		private sbyte GetMovementSpeedAdjustmentForRank(byte rank) {
			return (sbyte)(rank * 2);
		}
		
		public override SkillDetail[] Details {
			get {
				string[] values = new string[MaximumPoints];
				var sb = new StringBuilder();
				for (int i = 0; i < this.MaximumPoints; i++) {
					sb.Clear();
					var rank = (byte)(i + 1);
					sb
						.Add((int)GetMovementSpeedAdjustmentForRank(rank))
						.Add("%")
					;
					values[i] = sb.ToString();
				}
				return new SkillDetail[] {
					new SkillDetail(db.GetLanguageString("Skill_SpeedIncrease"), values)
				};
			}
		}
	}
}
