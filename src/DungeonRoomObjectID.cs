/*
 * Room objects as explicit 16-bit values grouped in bands: core room pieces and traps below 100, a
 * trigger at 1000, effect containers from 2000, and props from 3000.
 */
namespace Tallowmere2
{
	public enum DungeonRoomObjectID : ushort
	{
		Null = 0,
		CorridorWest = 1,
		CorridorEast = 2,
		Door = 3,
		SpawnPoint = 4,
		TreasureChest = 5,
		Waypoint = 6,
		RuskarroBossCutsceneTrigger = 7,
		WallTorch = 8,
		DemonStatue = 9,
		Trap_Spikes = 10,
		Trap_FireTrap = 11,
		Trap_LightningTrap = 12,
		Trap_Pinwheel = 13,
		KittenShelf = 14,
		
		/// <summary>
		/// Elemental spinner traps take 20 to 22 rather than following Trap_Pinwheel at 13, leaving
		/// 15 to 19 unused.
		/// </summary>
		Trap_ElementalSpinner_Fire = 20,
		Trap_ElementalSpinner_Arcane = 21,
		Trap_ElementalSpinner_Poison = 22,
		
		WeaponRack = 23,
		ChainLinkBridge = 24,
		HydraBossWaterContainer = 25,
		HydraBanner = 26,
		MagicMirror = 27,
		
		/// <summary>
		/// Pedestal and the home room pieces start a new run at 30.
		/// </summary>
		Pedestal = 30,
		HomeRoomChain_Single = 31,
		HomeRoomMysteryCorridorParticles = 32,
		
		DemoEndWaterContainer = 40,
		
		/// <summary>
		/// The only trigger sits alone at 1000.
		/// </summary>
		Trigger_HomeRoomKittenSnatching_RuskarroEntrance = 1000,
		
		/// <summary>
		/// Effect containers run 2000 to 2005 with no gaps.
		/// </summary>
		LockedAreaEffectContainer_Corruption = 2000,
		LockedAreaEffectContainer_Wisp = 2001,
		LockedAreaEffectContainer_Leaf = 2002,
		LockedAreaEffectContainer_StormClouds = 2003,
		LockedAreaEffectContainer_Multishot = 2004,
		LockedAreaEffectContainer_Temperament = 2005,

		/// <summary>
		/// Props and room pieces placed by the room profiles start at 3000.
		/// </summary>
		Water_1x1 = 3000,
		Water_3x2 = 3001,
		Water_6x2 = 3002,
		TreasureChest_Common_Locked = 3003,
		TreasureChest_Common_Unlocked = 3004,
		Bedding_Kittens = 3005,
		Sack_Single = 3006,
		Sack_Double = 3007,
		ReviewRostrum_v2 = 3008,
		NPC_World_6_ZephyrCushion_Thing = 3009,
		ManatoothThing = 3010,
		StatueWithTorch = 3011,
		StatueWithGlowstick = 3012,
		Stalactite = 3013,
		Pot_Spooky_Gold = 3014,
		Doodad_Fences_01 = 3015,
		RenderingDecoy = 3016,
		MeatSack = 3017,
		FloorGib = 3018,
		CultistSacrifice = 3019,
		PowderKeg = 3020,
		DemoCache = 3021,
		/// <summary>
		/// Props end here at 3022, so the next prop takes 3023.
		/// </summary>
		ExitEast = 3022,
	}
}
