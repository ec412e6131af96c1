/*
 * Describes one dungeon: its type, localized name, room skin, boss, big room-name background
 * colour, and the room profiles it uses.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
	public class DungeonProfile : TallowBehaviour
	{
		[Header( "Dungeon Profile" )]
		public DungeonType dungeonType;
		public LanguageString languageString_name;
		public DungeonRoomSkin skin;

		[Header( "Boss" )]
		public Boss boss;

		[Header( "Colors" )]
		public Color bigRoomNameBackgroundColor;

		[Header( "Room Profiles (new)" )]
		public List<DungeonRoomProfile> roomProfiles = new List<DungeonRoomProfile>();
	}
}
