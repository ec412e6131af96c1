/*
 * Inspector data for one locked area: its id plus the NPC creature, conversation, kitten style,
 * blessing and room-object container linked to it.
 */
using UnityEngine;



namespace Tallowmere2 {
	public class LockedAreaProfile : TallowBehaviour {

		[Header("Locked Area Profile")]
		public LockedAreaID id;
		public CreaturePrefabID npcCreaturePrefabID;
		public ConversationID npcConversationID;
		public KittenStyle kittenStyle;
		public BlessingID blessingID;
		public DungeonRoomObjectID dungeonRoomObjectEffectContainerID;
		
	}
}
