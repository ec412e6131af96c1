/*
 * Demon statue mystery reward adding a flat lifesteal amount sized by tier and by the bonus flag.
 * RewardString formats the LifestealAmount getter into localized text.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_LifestealAmount : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_LifestealAmount;
			}
		}
		public override bool CanBeDemonStatueBonusReward {
			get {
				return true;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_LifestealAmount();
		}

		public override string RewardString {
			get {
				var builder = new StringBuilder();
				// Unlike the percentage rewards, no % is appended: a non-bonus ALot reward puts +7
				// in place of [x].
				var amountString = New.StringBuilder("+").Add(LifestealAmount);
				builder.Add(GetString("Modifier_XLifesteal")).Replace("[x]", amountString);
				return builder.ToString();
			}
		}

		/// <summary>
		/// Bonus rewards give 1 to 3 and regular ones 5 to 7; any other tier returns 0.
		/// </summary>
		public override ushort LifestealAmount {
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
