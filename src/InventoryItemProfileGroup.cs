/*
 * Gathers a set of item profiles on one component so they can be referenced together.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class InventoryItemProfileGroup : TallowBehaviour
	{
		#region InventoryItemProfileGroup
		
		[Header("InventoryItemProfileGroup")]
		public InventoryItemProfile[] itemProfiles;

		#endregion
	}
}
