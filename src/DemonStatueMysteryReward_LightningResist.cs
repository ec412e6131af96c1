/*
 * Demon statue mystery reward raising lightning resistance by a tier-scaled amount, smaller when
 * given as a bonus. RewardString shows the getter's value.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_LightningResist : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_LightningResist;
			}
		}
		public override bool CanBeDemonStatueBonusReward {
			get {
				return true;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_LightningResist();
		}

		public override string RewardString {
			get {
				// Here the plus sign leads the whole localized text, and the raw number replaces
				// [x] with no % sign.
				return New.StringBuilder("+").Add(GetString("Modifier_XLightningResist")).Replace("[x]", LightningResist).ToString();
			}
		}

		/// <summary>
		/// Regular tiers step by 5 (5, 10, 15) and bonus tiers by 1 (1, 2, 3); anything else gives
		/// 0.
		/// </summary>
		public override ushort LightningResist{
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
