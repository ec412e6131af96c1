/*
 * Fills the header row for one inventory item: a comparison icon against the viewing creature's
 * gear, the name and its colour, star text, a tier container and a pooled copy of the item's icon.
 * ModifierUIGroup calls it only for its CornerHUD variant and then scales currentFakeIcon during
 * its animation.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class ModifierUIItemDiv : TallowBehaviour
	{
		// ■■■■■■■■■■ Variables ///////////////////////////////////
		[Header("Modifier UI Item Div")]
			public Text text_itemName;
			public Text text_stars;
			public Text text_level;
		
		[Header("Comparison Icons")]
			public ComparisonIcon comparisonIcon;

		[Header("Item Tier Containers")]
			public GameObject itemTierContainer_skull;
			public GameObject itemTierContainer_diamond;
			public GameObject itemTierContainer_crown;
			public GameObject itemTierContainer_moon;

		[Header("Icon Object")]
			public Transform iconContainer;
			
			/// <summary>
			/// Icon copies come from this pool and go back through ReturnToPool when the shown item
			/// changes.
			/// </summary>
			public FakeIconPool fakeIconPool = new FakeIconPool();

		[Header("Assigned @ Runtime")]
			public InventoryItemProfile currentItemProfile;
			/// <summary>
			/// Kept together with currentItemProfile so that repeated calls can compare against
			/// what is already shown.
			/// </summary>
			public FakeIcon currentFakeIcon;
		
		
		// ■■■■■■■■■■ Methods ///////////////////////////////////
		public void SetInventoryItemStruct(InventoryItemStruct itemStruct, Creature creatureViewingChest)
		{
			if(comparisonIcon)
			{
				// Reset first so a previous item's comparison stays cleared when no creature is
				// viewing or the item is neither a weapon nor a shield.
				comparisonIcon.Reset();
				
				if(creatureViewingChest)
				{
					// The comparison always uses the Buying intention, whatever the caller is
					// doing.
					var intention = InventoryActionIntention.Buying;
					if(itemStruct is WeaponStruct)
					{
						var weapon = itemStruct.ThisWeaponStruct;
						var comparisonIconType = weapon.GetComparisonIconType(creatureViewingChest, intention);
						comparisonIcon.SetComparisonIcon(comparisonIconType);
					}
					else if(itemStruct is ShieldStruct)
					{
						var shield = itemStruct.ThisShieldStruct;
						var comparisonIconType = shield.GetComparisonIconType(creatureViewingChest, intention);
						comparisonIcon.SetComparisonIcon(comparisonIconType);
					}
				}
			}
			
			// The skull container's presence is taken to mean all four exist. When it is missing,
			// none are switched off and no tier container is enabled.
			bool didShutOffItemTierContainers = this.itemTierContainer_skull != null;
			if(didShutOffItemTierContainers)
			{
				itemTierContainer_skull.SetInactiveIfNeeded();
				itemTierContainer_diamond.SetInactiveIfNeeded();
				itemTierContainer_crown.SetInactiveIfNeeded();
				itemTierContainer_moon.SetInactiveIfNeeded();
			}
			
			this.text_itemName.text = itemStruct.Name;
			this.text_itemName.color = itemStruct.ItemNameColor;
			
			var tier = itemStruct.RarityTierCombo.tier;
			bool itemTierHasIcon = tier && tier.HasAnIcon;
			// The stars get a six-space prefix only when a tier icon is present; otherwise the
			// plain star string is used.
			if(itemTierHasIcon)
			{
				var stringBuilder = new System.Text.StringBuilder();
				stringBuilder.Add("      ").Add(itemStruct.StarsString);
				this.text_stars.text = stringBuilder.ToString();
				if(didShutOffItemTierContainers)
				{
					tier.EnableTierContainerForModifierUIItemDiv(this);
				}
			}
			else
			{
				this.text_stars.text = itemStruct.StarsString;
			}
			
			var profile = itemStruct.InventoryItemProfile;
			var originalFakeIcon = itemStruct.RightPanelIcon;
			// The icon is rebuilt only when the profile or its element's icon changes, so showing
			// the same item again keeps its icon and animation.
			if(this.currentItemProfile != profile || !this.currentFakeIcon || !originalFakeIcon || this.currentFakeIcon.id != originalFakeIcon.id)
			{
				this.currentItemProfile = profile;
				if(this.currentFakeIcon)
				{
					this.currentFakeIcon.ReturnToPool();
					this.currentFakeIcon = null;
				}
				if(originalFakeIcon)
				{
					var fakeIcon = fakeIconPool.CreateFakeIcon(originalFakeIcon, iconContainer);
					this.currentFakeIcon = fakeIcon;
					// The copy is centred in iconContainer and started in its corner-HUD mode
					// before being activated.
					fakeIcon.transform.localPosition = Vector3.zero;
					
					fakeIcon.InitForCornerHud();
					fakeIcon.SetActiveIfNeeded();
				}
			}
		}
	}
}
