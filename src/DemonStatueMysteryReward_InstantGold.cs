/*
 * Demon statue mystery reward that pays gold once through _RewardToCreature instead of granting a
 * lasting stat. GoldToAward picks the sum, and RewardString shows that same sum.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_InstantGold : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_InstantGold;
			}
		}
		public override bool CanBeDemonStatueBonusReward {
			get {
				return true;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_InstantGold();
		}

		public override string RewardString {
			get {
				// The plus sign precedes the whole localized text, and GoldToAward is substituted
				// for [x].
				return New.StringBuilder("+").Add(GetString("Reward_XGold")).Replace("[x]", GoldToAward).ToString();
			}
		}

		/// <summary>
		/// Bonus payouts are a tenth of regular ones: Average gives 300 as a bonus and 3000
		/// otherwise. An unlisted tier gives 0.
		/// </summary>
		uint GoldToAward {
			get {
				if (isBonusReward) {
					switch (amount) {
						case StatIncreaseAmount.ALittle: return 200;
						case StatIncreaseAmount.Average: return 300;
						case StatIncreaseAmount.ALot: return 400;
					}
				} else {
					switch (amount) {
						case StatIncreaseAmount.ALittle: return 2000;
						case StatIncreaseAmount.Average: return 3000;
						case StatIncreaseAmount.ALot: return 4000;
					}
				}
				return 0;
			}
		}
				
		public override void _RewardToCreature(CreatureStruct creatureStruct) {
			creatureStruct.IncreaseGold(GoldToAward);
		}
	}
}
