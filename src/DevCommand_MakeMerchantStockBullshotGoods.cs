/*
 * Declares a dev command that adds no members to its base.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_MakeMerchantStockBullshotGoods : DevCommand
	{
	}
}
