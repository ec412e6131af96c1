/*
 * Shows the character's race rather than a number; both texts are built on each read from the
 * creature body prefab of the alterant user behind the tracker passed to the constructor. The name
 * is the localized character label, a colon and space, then the body's localized name in gold. The
 * description is the localized trait label, then the racial trait's description ending in the
 * current language's period.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class CoreAttribute_RacialTrait : CoreAttribute
	{
		private AlterantTracker alterantTracker;

		public CoreAttribute_RacialTrait( AlterantTracker newTracker ) { alterantTracker = newTracker; }

		public override CoreAttributeID ID => CoreAttributeID.RacialTrait;

		public override string NameWithDynamicValue
		{
			get
			{
				CreatureBody ourProfile = alterantTracker.alterantUser.ThisCreatureStruct.creatureBodyPrefab;
				StringBuilder sBuilder = new StringBuilder();
				sBuilder.Add( GetString( "COMMON_Character" ) ).AddColonAndSpace();
				sBuilder.Add( ourProfile.LocalisedName.WrapAsFakeGoldColorForCoreAttribute() );
				return sBuilder.ToString();
			}
		}
		public override string Description
		{
			get
			{
				CreatureBody ourProfile = alterantTracker.alterantUser.ThisCreatureStruct.creatureBodyPrefab;
				RacialTrait ourTrait = ourProfile.profile.RacialTrait;
				StringBuilder sBuilder = new StringBuilder();
				sBuilder.Add( GetString( "RacialTrait_Trait" ) ).AddColonAndSpace();
				sBuilder.Add( ourTrait.Description ).Add( game.CurrentLanguage.period );
				return sBuilder.ToString();
			}
		}
	}
}
