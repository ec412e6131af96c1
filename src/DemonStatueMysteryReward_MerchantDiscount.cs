/*
 * Demon statue mystery reward lowering merchant prices by a tier-scaled percentage. RewardString
 * shows the value of the MerchantDiscount getter.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2 {
	public class DemonStatueMysteryReward_MerchantDiscount : DemonStatueMysteryReward {
		public override RewardID RewardID {
			get {
				return RewardID.DemonStatueMystery_MerchantDiscount;
			}
		}

		public override Reward NewRewardFromPrefab() {
			return new DemonStatueMysteryReward_MerchantDiscount();
		}
		public override string RewardString {
			get {
				// No plus sign is added: an Average reward yields 10% for the [x] token.
				var amountString = New.StringBuilder(MerchantDiscount).Add("%");
				return New.StringBuilder(GetString("Modifier_XMerchantDiscount")).Replace("[x]", amountString).ToString();
			}
		}

		public override byte MerchantDiscount {
			get {
				// Only non-bonus rewards get a discount; as a bonus, every tier yields 0.
				if (!isBonusReward) {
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
