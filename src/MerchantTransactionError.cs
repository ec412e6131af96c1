/*
 * Byte reasons a merchant transaction fails. No Null member exists, so the default value 0 reads
 * as PlayerCreatureNotFound rather than as no error.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum MerchantTransactionError : byte
	{
		PlayerCreatureNotFound,
		PlayerNotFound,
		InvalidSender,

		ItemNotFound,
		MerchantNotFound,

		ItemCantBeSoldByPlayer,
		SellToMerchant_MethodFailure,

		ItemCantBePurchasedByPlayer,
		PurchaseFromMerchant_MethodFailure,
	}
}
