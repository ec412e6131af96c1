/*
 * Gives the game one named accessor for each cloud achievement and each leaderboard, grouped into
 * two nested static classes so that callers write CloudIDs.AchievementIDs.X or
 * CloudIDs.LeaderboardIDs.Y. Each accessor is a read-only static property whose getter returns
 * string.Empty. Because these are properties rather than const fields, the value is fetched when
 * the code runs instead of being copied into callers at compile time. For the same reason they
 * cannot be used as switch case labels or attribute arguments.
 */
namespace CloudOnce {
	public static class CloudIDs {
		/// <summary>
		/// Holds 89 achievement accessors, grouped by theme: one-offs, weapon unlocks, character
		/// unlocks, per-mode death and room milestones, loot quality, self-kills and per-character
		/// room 60 entries. No number is attached to any entry; only the declaration order groups
		/// them.
		/// </summary>
		public static class AchievementIDs {
			public static string ShieldMastery { get { return string.Empty; } }
			public static string OneOff_HealFromLadyT { get { return string.Empty; } }
			public static string OneOff_Rescue9Kittens { get { return string.Empty; } }
			/// <summary>
			/// The 23 weapon unlocks run from Axe_Fire to ArcaneStaff. Element variants of a base
			/// weapon are named Base_Element, such as Axe_Poison or Bow_Arcane. Standalone
			/// elemental weapons such as PoisonBall or FireStaff carry the element in the base
			/// name.
			/// </summary>
			public static string UnlockWeapon_Axe_Fire { get { return string.Empty; } }
			public static string UnlockWeapon_Axe_Poison { get { return string.Empty; } }
			public static string UnlockWeapon_Axe_Lightning { get { return string.Empty; } }
			public static string UnlockWeapon_Axe_Arcane { get { return string.Empty; } }
			public static string UnlockWeapon_Scythe { get { return string.Empty; } }
			public static string UnlockWeapon_Katana { get { return string.Empty; } }
			public static string UnlockWeapon_Flail { get { return string.Empty; } }
			public static string UnlockWeapon_Grenades { get { return string.Empty; } }
			public static string UnlockWeapon_Grenades_Poison { get { return string.Empty; } }
			public static string UnlockWeapon_Grenades_Lightning { get { return string.Empty; } }
			public static string UnlockWeapon_LightningOrb { get { return string.Empty; } }
			public static string UnlockWeapon_StunBomb { get { return string.Empty; } }
			public static string UnlockWeapon_Boomerang { get { return string.Empty; } }
			public static string UnlockWeapon_Boomerang_Poison { get { return string.Empty; } }
			public static string UnlockWeapon_Bow { get { return string.Empty; } }
			public static string UnlockWeapon_Bow_Poison { get { return string.Empty; } }
			public static string UnlockWeapon_Bow_Arcane { get { return string.Empty; } }
			public static string UnlockWeapon_Fireball { get { return string.Empty; } }
			public static string UnlockWeapon_PoisonBall { get { return string.Empty; } }
			public static string UnlockWeapon_ArcaneBall { get { return string.Empty; } }
			public static string UnlockWeapon_FireStaff { get { return string.Empty; } }
			public static string UnlockWeapon_PoisonStaff { get { return string.Empty; } }
			public static string UnlockWeapon_ArcaneStaff { get { return string.Empty; } }
			/// <summary>
			/// There are six character unlocks. The room 60 list further down names these six plus
			/// Catbeast, CrescentWarrior, RedMage and Knight, which have no unlock entry here.
			/// </summary>
			public static string UnlockCharacter_BushidoGirl { get { return string.Empty; } }
			public static string UnlockCharacter_Bandit { get { return string.Empty; } }
			public static string UnlockCharacter_Goatlord { get { return string.Empty; } }
			public static string UnlockCharacter_Outlander { get { return string.Empty; } }
			public static string UnlockCharacter_Ghoul { get { return string.Empty; } }
			public static string UnlockCharacter_Leaper { get { return string.Empty; } }
			/// <summary>
			/// Each of the three play modes gets one 100-death entry and six room milestones at 10,
			/// 20, 30, 40, 50 and 60, with the mode as the suffix, for example
			/// ReachRoom30_CouchCoop. That makes 3 + 18 = 21 entries.
			/// </summary>
			public static string GameOver_100Deaths_Singleplayer { get { return string.Empty; } }
			public static string ReachRoom10_Singleplayer { get { return string.Empty; } }
			public static string ReachRoom20_Singleplayer { get { return string.Empty; } }
			public static string ReachRoom30_Singleplayer { get { return string.Empty; } }
			public static string ReachRoom40_Singleplayer { get { return string.Empty; } }
			public static string ReachRoom50_Singleplayer { get { return string.Empty; } }
			public static string ReachRoom60_Singleplayer { get { return string.Empty; } }
			/// <summary>
			/// Couch co-op has one revive entry, while online co-op below has two,
			/// RevivePlayers_Online and BeRevived_Online. The revive entries use the suffix Online,
			/// but the online milestones use OnlineCoop.
			/// </summary>
			public static string RevivePlayers_CouchCoop { get { return string.Empty; } }
			public static string GameOver_100Deaths_CouchCoop { get { return string.Empty; } }
			public static string ReachRoom10_CouchCoop { get { return string.Empty; } }
			public static string ReachRoom20_CouchCoop { get { return string.Empty; } }
			public static string ReachRoom30_CouchCoop { get { return string.Empty; } }
			public static string ReachRoom40_CouchCoop { get { return string.Empty; } }
			public static string ReachRoom50_CouchCoop { get { return string.Empty; } }
			public static string ReachRoom60_CouchCoop { get { return string.Empty; } }
			public static string RevivePlayers_Online { get { return string.Empty; } }
			public static string BeRevived_Online { get { return string.Empty; } }
			public static string GameOver_100Deaths_OnlineCoop { get { return string.Empty; } }
			public static string ReachRoom10_OnlineCoop { get { return string.Empty; } }
			public static string ReachRoom20_OnlineCoop { get { return string.Empty; } }
			public static string ReachRoom30_OnlineCoop { get { return string.Empty; } }
			public static string ReachRoom40_OnlineCoop { get { return string.Empty; } }
			public static string ReachRoom50_OnlineCoop { get { return string.Empty; } }
			public static string ReachRoom60_OnlineCoop { get { return string.Empty; } }
			/// <summary>
			/// Loot entries form two ladders, each for both weapons and shields: Rarity 4 to 7 and
			/// ItemTier 2 to 5. Each ladder has four steps, giving 16 properties in all.
			/// </summary>
			public static string AcquireLoot_Weapon_Rarity4 { get { return string.Empty; } }
			public static string AcquireLoot_Weapon_Rarity5 { get { return string.Empty; } }
			public static string AcquireLoot_Weapon_Rarity6 { get { return string.Empty; } }
			public static string AcquireLoot_Weapon_Rarity7 { get { return string.Empty; } }
			public static string AcquireLoot_Shield_Rarity4 { get { return string.Empty; } }
			public static string AcquireLoot_Shield_Rarity5 { get { return string.Empty; } }
			public static string AcquireLoot_Shield_Rarity6 { get { return string.Empty; } }
			public static string AcquireLoot_Shield_Rarity7 { get { return string.Empty; } }
			public static string AcquireLoot_Weapon_ItemTier2 { get { return string.Empty; } }
			public static string AcquireLoot_Weapon_ItemTier3 { get { return string.Empty; } }
			public static string AcquireLoot_Weapon_ItemTier4 { get { return string.Empty; } }
			public static string AcquireLoot_Weapon_ItemTier5 { get { return string.Empty; } }
			public static string AcquireLoot_Shield_ItemTier2 { get { return string.Empty; } }
			public static string AcquireLoot_Shield_ItemTier3 { get { return string.Empty; } }
			public static string AcquireLoot_Shield_ItemTier4 { get { return string.Empty; } }
			public static string AcquireLoot_Shield_ItemTier5 { get { return string.Empty; } }
			/// <summary>
			/// Four self-kill entries, one for each listed weapon: Grenade, Fireball, StunBomb and
			/// LightningOrb.
			/// </summary>
			public static string Suicide_Grenade { get { return string.Empty; } }
			public static string Suicide_Fireball { get { return string.Empty; } }
			public static string Suicide_StunBomb { get { return string.Empty; } }
			public static string Suicide_LightningOrb { get { return string.Empty; } }
			public static string GenericKill_Key { get { return string.Empty; } }
			/// <summary>
			/// GameOver_1000Deaths has no mode suffix, unlike the three 100-death entries above.
			/// </summary>
			public static string GameOver_1000Deaths { get { return string.Empty; } }
			/// <summary>
			/// Ten per-character room 60 entries follow, one for each character name listed.
			/// </summary>
			public static string ReachRoom60_Catbeast { get { return string.Empty; } }
			public static string ReachRoom60_Bandit { get { return string.Empty; } }
			public static string ReachRoom60_BushidoGirl { get { return string.Empty; } }
			public static string ReachRoom60_Ghoul { get { return string.Empty; } }
			public static string ReachRoom60_Goatlord { get { return string.Empty; } }
			public static string ReachRoom60_Outlander { get { return string.Empty; } }
			public static string ReachRoom60_CrescentWarrior { get { return string.Empty; } }
			public static string ReachRoom60_RedMage { get { return string.Empty; } }
			public static string ReachRoom60_Knight { get { return string.Empty; } }
			public static string ReachRoom60_Leaper { get { return string.Empty; } }
			public static string OneOff_PrideAndAccomplishment { get { return string.Empty; } }
		}

		/// <summary>
		/// Holds ten leaderboard accessors. Each mode has a HighestRoomReached board and a
		/// Room60Speedrun board, and online co-op is split by party size into 2, 3 and 4 players,
		/// giving 2 + 2 + 6.
		/// </summary>
		public static class LeaderboardIDs {
			public static string SinglePlayer_HighestRoomReached { get { return string.Empty; } }
			public static string SinglePlayer_Room60Speedrun { get { return string.Empty; } }
			public static string CouchCoop_2Players_HighestRoomReached { get { return string.Empty; } }
			public static string CouchCoop_2Players_Room60Speedrun { get { return string.Empty; } }
			public static string OnlineCoop_2Players_HighestRoomReached { get { return string.Empty; } }
			public static string OnlineCoop_2Players_Room60Speedrun { get { return string.Empty; } }
			public static string OnlineCoop_3Players_HighestRoomReached { get { return string.Empty; } }
			public static string OnlineCoop_3Players_Room60Speedrun { get { return string.Empty; } }
			public static string OnlineCoop_4Players_HighestRoomReached { get { return string.Empty; } }
			public static string OnlineCoop_4Players_Room60Speedrun { get { return string.Empty; } }
		}
	}
}
