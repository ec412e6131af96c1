using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Null at 0 means no intention has been set.
	/// </summary>
	public enum InventoryActionIntention : byte
	{
		Null, // Not set.
		SelfManaging, // Runemaster Cat, organising the inventory.
		Buying, // Merchant, or player's open shop panel.
		Selling, // Merchant.
	}
}
