/*
 * Gives each active human player who has a creature one weak potion of the configured vessel
 * extension, then posts a green item-acquired notification for it. The label joins a localised
 * prefix with that extension's potion name.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_GivePotion : DevCommand
	{
		[Header("Give Potion")]
		public VesselExtensionID extensionID;

		public override string Name
		{
			get
			{
				VesselExtension vesselExtension = db2.GetVesselExtension(extensionID);
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Add(GetString("DevCommand_GivePotion")).AddColonAndSpace().Add(vesselExtension.PotionName);
				return stringBuilder.ToString();
			}
		}

		public override void _OnExecute()
		{
			foreach (Player player in game.activeHumanPlayers)
			{
				// Players without a creature are skipped, so no item or notification is made for
				// them.
				if (player.creature)
				{
					CreatureStruct creatureStruct = player.creature.creatureStruct;
					NetIDDatabase netIDDatabase = creatureStruct.parentNetIDDatabase;
					VesselStruct vesselStruct = new VesselStruct(VesselIntensity.Weak, extensionID, game.seedFactory_generic);
					SimpleItemStruct simpleItemStruct = new SimpleItemStruct(vesselStruct);
					// The net ID comes from the creature's own database. The item is inserted
					// there before the creature acquires it, so that database already holds the
					// item when it is handed over.
					simpleItemStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
					netIDDatabase.InsertInventoryItemStruct(simpleItemStruct);
					creatureStruct.AcquireOrEquipInventoryItemStruct(simpleItemStruct, false, false);
					NotificationSystem notificationSystem = game.notificationSystem;
					Sprite notificationSprite = simpleItemStruct.NotificationSprite;
					string text = GetString("COMMON_ItemAcquired");
					string name = simpleItemStruct.Name;
					NotificationColorProfile green = notificationSystem.colorProfile_green;
					NotificationSystem.CreateNotification(notificationSprite, text, name, green, 5f);
				}
			}
		}
	}
}
