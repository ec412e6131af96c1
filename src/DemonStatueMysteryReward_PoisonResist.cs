/*
 * Demon statue mystery reward raising poison resistance by a tier-scaled amount, smaller when
 * given as a bonus. RewardString shows the PoisonResist value.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_PoisonResist : DemonStatueMysteryReward {
		public override RewardID RewardID{
			get{
				return RewardID.DemonStatueMystery_PoisonResist;
			}
		}
		public override bool CanBeDemonStatueBonusReward {
			get {
				return true;
			}
		}

		public override Reward NewRewardFromPrefab(){
			return new DemonStatueMysteryReward_PoisonResist();
		}

		public override string RewardString {
			get {
				// The + leads the whole localized text; for example, a non-bonus ALot reward puts
				// 15 in place of [x].
				return New.StringBuilder("+").Add(GetString("Modifier_XPoisonResist")).Replace("[x]", PoisonResist).ToString();
			}
		}

		/// <summary>
		/// Regular tiers step by 5 and bonus tiers by 1; unmatched tiers give 0.
		/// </summary>
		public override ushort PoisonResist {
			get {
				if (isBonusReward) {
					switch (amount) {
						case StatIncreaseAmount.ALittle: return 1;
						case StatIncreaseAmount.Average: return 2;
						case StatIncreaseAmount.ALot: return 3;
					}
				} else {
					switch (amount) {
						case StatIncreaseAmount.ALittle: return 5;
						case StatIncreaseAmount.Average: return 10;
						case StatIncreaseAmount.ALot: return 15;
					}
				}
				return 0;
			}
		}
	}
}
