/*
 * Adds one simple item of the configured profile to each active human player who has a creature.
 * The label is the localised name, a colon and the profile's generic name.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_GiveSimpleItem : DevCommand
	{
		[Header("DevCommand: Give Simple Item")]
		public InventoryItemProfile itemProfile;

		public override string Name
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Add(languageString_name.LocalisedString).AddColonAndSpace();
				stringBuilder.Add(itemProfile.GetGenericName(null));
				return stringBuilder.ToString();
			}
		}

		public override void _OnExecute()
		{
			foreach (Player player in game.activeHumanPlayers)
			{
				if (player.creature)
				{
					// Kept false, so the item takes the acquire path with the equip flag unset,
					// unlike the shield and weapon commands, which pass true.
					bool forceEquip = false;

					SimpleItemStruct simpleItemStruct = new SimpleItemStruct(itemProfile.simpleItemID);
					NetIDDatabase netIDDatabase = player.creature.creatureStruct.parentNetIDDatabase;
					simpleItemStruct.AssignNewNetID(netIDDatabase, NetIDType.Master);
					netIDDatabase.InsertInventoryItemStruct(simpleItemStruct);
					player.creature.creatureStruct.AcquireOrEquipInventoryItemStruct(simpleItemStruct, forceEquip, false);
				}
			}
		}
	}
}
