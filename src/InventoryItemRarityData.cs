/*
 * Serializable holder of rarity names and one flavour string; Clear empties both so the instance
 * can be reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public class InventoryItemRarityData
	{
		public List<LanguageString> rarityNames = new List<LanguageString>();
		public LanguageString flavour;

		public void Clear()
		{
			flavour = null;
			rarityNames.Clear();
		}
	}
}
