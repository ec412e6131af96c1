/*
 * Demon statue mystery reward raising the chance to stun on hit by a tier-scaled amount.
 * RewardString reuses a racial trait description as its template.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_StunOnHitChance : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_StunOnHitChance;
			}
		}
		public override bool CanBeDemonStatueBonusReward {
			get {
				return true;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_StunOnHitChance();
		}

		public override string RewardString {
			get {
				// No plus sign or % is added here, so the template alone frames the number placed
				// in [x].
				return New.StringBuilder(GetString("RacialTrait_ExtraStunChance_Description")).Replace("[x]", StunOnHitChance).ToString();
			}
		}

		/// <summary>
		/// Bonus rewards give 1 to 3 and regular ones 5 to 7; anything else gives 0.
		/// </summary>
		public override byte StunOnHitChance {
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
						case StatIncreaseAmount.Average: return 6;
						case StatIncreaseAmount.ALot: return 7;
					}
				}
				return 0;
			}
		}
	}
}
