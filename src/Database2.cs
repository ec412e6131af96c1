/*
 * Holds inspector-assigned references to notes, menu groups, game states, prefabs, profiles,
 * sounds and staff animation settings, plus ID-keyed lookup collections with small accessors over
 * them. The dictionaries and lists declared with initializers start empty, and the getters only
 * find entries that have been added to them. The random pickers take a SeedFactory, so every
 * choice comes from the caller's seeded sequence rather than a shared generator. Missing keys are
 * handled differently per method: some return null silently, GetRewardPrefab logs an error and
 * returns null, and GetVesselExtension lets the dictionary indexer throw.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
public class Database2 : TallowBehaviour
{
	#region Inspector

	[Header("Basic Notes")]
	public BasicNote basicNote_welcomeToAlpha;
	public BasicNote basicNote_keyboardControls;
	public BasicNote basicNote_controllerControls;
	public BasicNote basicNote_license_liteNetLib;
	public BasicNote basicNote_license_discordRPC;
	public BasicNote basicNote_license_steamworksDotNet;
	public BasicNote basicNote_specialThanks;
	public BasicNote basicNote_unity;
	public BasicNote basicNote_inControl;

	[Header("Category Item Groups")]
	public CategoryItemGroup categoryItemGroup_scoreBoards;
	public CategoryItemGroup categoryItemGroup_singleplayer;
	public CategoryItemGroup categoryItemGroup_newGame;
	public CategoryItemGroup categoryItemGroup_loadGame;
	public CategoryItemGroup categoryItemGroup_items;
	public CategoryItemGroup categoryItemGroup_blacksmith;
	public CategoryItemGroup categoryItemGroup_runes;
	public CategoryItemGroup categoryItemGroup_potions;
	public CategoryItemGroup categoryItemGroup_video;
	public CategoryItemGroup categoryItemGroup_framerate;
	public CategoryItemGroup categoryItemGroup_resolution;
	public CategoryItemGroup categoryItemGroup_notes;
	public CategoryItemGroup categoryItemGroup_shields;
	public CategoryItemGroup categoryItemGroup_systemInfo;
	public CategoryItemGroup categoryItemGroup_cosmetics;
	public CategoryItemGroup categoryItemGroup_inProgress;
	public CategoryItemGroup categoryItemGroup_justStarting;
	public CategoryItemGroup categoryItemGroup_delete;
	public CategoryItemGroup categoryItemGroup_achievements;
	public CategoryItemGroup categoryItemGroup_equipped;
	public CategoryItemGroup categoryItemGroup_notEquipped;
	public CategoryItemGroup categoryItemGroup_ui;
	public CategoryItemGroup categoryItemGroup_online;
	public CategoryItemGroup categoryItemGroup_debug;
    public CategoryItemGroup categoryItemGroup_googlePlay;
    public CategoryItemGroup categoryItemGroup_gameCenter;

    [Header("Colors")]
	public Color color_spriteHitFlasher_red;
	public Color color_spriteHitFlasher_blue;
	public Color color_spriteHitFlasher_purple;
	public Color color_generic_blackNull;

	[Header("Couch Co-op Player Profiles")]
	public CouchCoopPlayerProfile couchCoopPlayerProfile_singleplayer;
	public CouchCoopPlayerProfile couchCoopPlayerProfile_0;
	public CouchCoopPlayerProfile couchCoopPlayerProfile_1;
	public CouchCoopPlayerProfile couchCoopPlayerProfile_2;
	public CouchCoopPlayerProfile couchCoopPlayerProfile_3;

	[Header("Creature Prefab Groups")]
	public CreaturePrefabGroup[] darkCreaturePrefabGroups_main;
	public CreaturePrefabGroup[] darkCreaturePrefabGroups_minor_airborne;

	[Header("Creature States")]
	public CreatureState_RevivingCreature creatureState_revivingCreature;
	public CreatureState_UsingWaypoint creatureState_usingWaypoint;
	public CreatureState_DoingBloatSequence creatureState_doingBloatSequence;
	public CreatureState_DeathCountdown creatureState_deathCountdown;

	[Header("Decal Groups")]
	public DecalGroup decalGroup_scorchMarks_always;

	[Header("Dungeon Room Profiles")]
	public DungeonRoomProfile_HydraBossRoom dungeonRoomProfile_hydraBossRoom;

	[Header("Dungeon Room Segments")]
	public Transform dungeonRoomSegmentContainer;
	/// <summary>
	/// Unity does not serialize Dictionary fields, so despite the Header this map is never filled
	/// from the inspector and starts empty; GetDungeonRoomSegment returns null for any ID not added
	/// to it.
	/// </summary>
	public Dictionary<DungeonRoomSegmentID, DungeonRoomSegment> dict_dungeonRoomSegments = new Dictionary<DungeonRoomSegmentID, DungeonRoomSegment>();

	[Header("Dungeon Room Sequences")]
	public Transform dungeonRoomSequenceContainer;
	/// <summary>
	/// The list and the dictionary are separate collections with no syncing here;
	/// GetDungeonRoomSequence reads only the dictionary.
	/// </summary>
	public List<DungeonRoomSequence> dungeonRoomSequences = new List<DungeonRoomSequence>();
	public Dictionary<DungeonRoomSequenceID, DungeonRoomSequence> dict_dungeonRoomSequences = new Dictionary<DungeonRoomSequenceID, DungeonRoomSequence>();

	[Header("Door")]
	public Sprite doorSprite_regular;
	public Sprite doorSprite_specialWhite;

	[Header("Explosion Profiles")]
	public ExplosionProfile explosionProfile_bloatExplosion;

	[Header("Floating Text Profiles")]
	public FloatingTextProfile floatingTextProfile_enemyReceivedDamage_crit;
	public FloatingTextProfile floatingTextProfile_dodged;

	[Header("Game States")]
	public GameState gameState_viewingHighScoreCanvas;
	public GameState_TransitioningFromGameOverToHighScores gameState_transitioningFromGameOverToHighScores;
	public GameState gameState_gameOverScreen;
	public GameState_QuickRestart gameState_quickRestart;
	public GameState gameState_usingInputDeviceAssigner;
	public GameState_PerformingConversation_Restrictive gameState_performingConversation_restrictive;
	public GameState gameState_usingBlacksmithMenu;
	public GameState gameState_usingContextMenu;
	public GameState_UsingWaypoint gameState_usingWaypoint;
	public GameState gameState_usingMerchantMenu;
	public GameState_UsingQuasiModalCanvas gameState_usingQuasiModalCanvas;
	public GameState_RestartingOnlineGame gameState_restartingOnlineGame;
	public GameState_PurchasingItemFromMerchantOnline gameState_purchasingItemFromMerchantOnline;
	public GameState_SellingItemToMerchantOnline gameState_sellingItemToMerchantOnline;
	public GameState gameState_waitingToReceiveReward;
	public GameState_UsingMiniPauseMenu gameState_usingMiniPauseMenu;

	[Header("Input Device Glyph Profiles")]
	public InputDeviceGlyphProfile glyphProfile_touchscreenClose;
	public InputDeviceGlyphProfile glyphProfile_touchscreenReload;

	[Header("Inventory Item Profile Groups")]
	public InventoryItemProfileGroup itemProfileGroup_weapons;
	public InventoryItemProfileGroup itemProfileGroup_shields;
	public InventoryItemProfileGroup itemProfileGroup_potions;
	public InventoryItemProfileGroup itemProfileGroup_runes;
	public InventoryItemProfileGroup itemProfileGroup_simpleItems;
	public InventoryItemProfileGroup itemProfileGroup_vessels;

	[Header("Music")]
	public Transform musicContainer;

	[Header("Potion Objects")]
	public Transform potionObjectContainer;
	public PotionObject potionObject_healthPotion_small;

	[Header("Prefabs")]
	public CreatureReviveTrigger prefab_creatureReviveTrigger;
	public GameObject prefab_roomBlock_invisible;
	public WaypointFlare prefab_waypointFlare;
	public BoomerangTrack prefab_boomerangTrack;

	[Header("Projectiles")]
	public Projectile projectile_grenade;
	public Projectile projectile_boomerang;
	public Projectile projectile_boomerang_poison;

	[Header("Reward Profiles")]
	public RewardProfile rewardProfile_default;
	public RewardProfile rewardProfile_attackPower;
	public RewardProfile rewardProfile_health;
	public RewardProfile rewardProfile_wealth;
	public RewardProfile rewardProfile_demonStatueMystery;
	[Header("Rewards")]
	public Dictionary<RewardID, Reward> rewards = new Dictionary<RewardID, Reward>();
	/// <summary>
	/// Both demon statue lists are indexed with a random value drawn from 0 up to their Count, so
	/// an empty list leaves no valid index to read.
	/// </summary>
	public List<Reward> demonStatueMysteryRewards = new List<Reward>();
	public List<Reward> demonStatueBonusRewards = new List<Reward>();

	[Header("Sound Effects")]
	public Transform soundEffectContainer;

	[Header("Sound Effect Profiles")]
	public SoundEffectProfile doorReceiveDamageSoundProfile;
	public SoundEffectProfile critSoundProfile;
	public SoundEffectProfile dodgeSoundProfile;
	public SoundEffectProfile onGameSelectedSoundProfile;
	public SoundEffectProfile waypointBlipSoundProfile;
	public SoundEffectProfile waypointRaiseSoundProfile;
	public SoundEffectProfile waypointTransitionSoundProfile;
	public SoundEffectProfile fullHealGlimmerSoundProfile;
	public SoundEffectProfile boomerangReceiveSoundProfile;
	public SoundEffectProfile bloatSound_chirping;
	public SoundEffectProfile bloatSound_explosion;
	public SoundEffectProfile soundEffect_poisonTick;

	[Header("Speech Bubble Color Profiles")]
	public SpeechBubbleColorProfile speechBubbleColorProfile_genericWhiteOnBlack;
	public SpeechBubbleColorProfile speechBubbleColorProfile_genericBlackOnWhite;
	public SpeechBubbleColorProfile speechBubbleColorProfile_ladyT;
	public SpeechBubbleColorProfile speechBubbleColorProfile_kitten;

	[Header("Staff")]
	public Vector3 staffEulers_idle;
	public Vector3 staffEulers_up;
	public Vector3 staffEulers_down;
	public float staffDuration_goingUp;
	public float staffDuration_goingDown;
	public float staffDuration_down;
	public float staffDuration_returningToIdle;

	[Header("Staff - Assigned @ Runtime")]
	public Quaternion staffRotation_idle;
	public Quaternion staffRotation_up;
	public Quaternion staffRotation_down;

	[Header("Tab Groups")]
	public TabGroup tabGroup_inventory;
	public TabGroup tabGroup_play;
	public TabGroup tabGroup_options;
	public TabGroup tabGroup_notes;
	public TabGroup tabGroup_merchant;
	public TabGroup tabGroup_progress;

	[Header("Versions")]
	public Transform versionContainer;
	public List<Version> versions = new List<Version>();

	[Header("Vessel Extensions")]
	public Transform vesselExtensionContainer;
	/// <summary>
	/// The list serves random picks in GetRandomVesselExtension and the dictionary serves ID
	/// lookups in GetVesselExtension; an extension present in only one is invisible to the other
	/// method.
	/// </summary>
	public List<VesselExtension> list_vesselExtensions = new List<VesselExtension>();
	public Dictionary<VesselExtensionID, VesselExtension> dict_vesselExtensions = new Dictionary<VesselExtensionID, VesselExtension>();

	[Header("Zaerie Stuff")]
	public SoundEffectProfile zaerieExplosionSound;
	public float zaerieDeathTorque;
	#endregion

	/// <summary>
	/// Indices 0 to 3 map to the four co-op profiles; any other value, for example -1 or 4, falls
	/// back to the singleplayer profile rather than failing.
	/// </summary>
	public CouchCoopPlayerProfile GetCouchCoopPlayerProfile(int playerIndex)
	{
		switch (playerIndex)
		{
			case 0: return couchCoopPlayerProfile_0;
			case 1: return couchCoopPlayerProfile_1;
			case 2: return couchCoopPlayerProfile_2;
			case 3: return couchCoopPlayerProfile_3;
		}

		return couchCoopPlayerProfile_singleplayer;
	}

	/// <summary>
	/// Mirrors the int overload by color: Coop_Green is slot 0 through Coop_Purple as slot 3, so
	/// Coop_Yellow returns the same profile as index 2; every other color, including non-co-op
	/// ones, gets the singleplayer profile.
	/// </summary>
	public CouchCoopPlayerProfile GetCouchCoopPlayerProfile(PlayerColorID colorID)
	{
		switch (colorID)
		{
			case PlayerColorID.Coop_Green: return couchCoopPlayerProfile_0;
			case PlayerColorID.Coop_Blue: return couchCoopPlayerProfile_1;
			case PlayerColorID.Coop_Yellow: return couchCoopPlayerProfile_2;
			case PlayerColorID.Coop_Purple: return couchCoopPlayerProfile_3;
		}

		return couchCoopPlayerProfile_singleplayer;
	}

	public Reward GetRewardPrefab(RewardID rewardID)
	{
		// A missing ID logs an error naming the key and returns null, so callers must handle a
		// null prefab.
		if (rewards.ContainsKey(rewardID))
		{
			return rewards[rewardID];
		}

		Debug.LogError("ERROR: db2 does not contain Reward for key " + rewardID);
		return null;
	}

	public Reward GetRandomDemonStatueMysteryRewardPrefab(SeedFactory sf)
	{
		// With the cheat enabled the configured rewardID bypasses the random list entirely, and
		// the result can be null if that ID has no entry in rewards.
		if (game.cheat_forceMysteryReward.isEnabled)
		{
			return GetRewardPrefab(game.cheat_forceMysteryReward.rewardID);
		}
		else
		{
			// The upper bound passed is Count, so indexing relies on GetRandomInt never returning
			// its second argument.
			int index = sf.GetRandomInt(0, demonStatueMysteryRewards.Count);
			return demonStatueMysteryRewards[index];
		}
	}

	/// <summary>
	/// Same uniform pick as the mystery list, without any cheat override.
	/// </summary>
	public Reward GetRandomDemonStatueBonusRewardPrefab(SeedFactory sf)
	{
		int index = sf.GetRandomInt(0, demonStatueBonusRewards.Count);
		return demonStatueBonusRewards[index];
	}

	/// <summary>
	/// Returns null with no log when the segment ID is absent.
	/// </summary>
	public DungeonRoomSegment GetDungeonRoomSegment(DungeonRoomSegmentID segmentID)
	{
		if (dict_dungeonRoomSegments.ContainsKey(segmentID))
		{
			return dict_dungeonRoomSegments[segmentID];
		}
		return null;
	}

	public DungeonRoomSequence GetDungeonRoomSequence(DungeonRoomSequenceID sequenceID)
	{
		Dictionary<DungeonRoomSequenceID, DungeonRoomSequence> d = dict_dungeonRoomSequences;
		// A missing sequence ID yields null, matching GetDungeonRoomSegment.
		if ( ! d.ContainsKey(sequenceID))
		{
			return null;
		}
		else
		{
			return d[sequenceID];
		}
	}

	/// <summary>
	/// Picks a group uniformly, then a prefab from it. In rooms below 6, if any prefab after index
	/// 0 has a starting weapon element not allowed there as a secondary element, the pick is
	/// restricted to index 0 plus the allowed ones. Example: a group of three in room 4 where
	/// prefab 2 is disallowed gives a filtered list of prefabs 0 and 1, and one of those two is
	/// chosen. From room 6 on, or for single-prefab groups, no check runs.
	/// </summary>
	public CreaturePrefab GetRandomDarkCreaturePrefab(SeedFactory sf, ushort roomNumber)
	{
		int randomDarkCreaturePrefabGroupIndex = sf.GetRandomInt(0, darkCreaturePrefabGroups_main.Length);
		CreaturePrefab[] creaturePrefabs = darkCreaturePrefabGroups_main[randomDarkCreaturePrefabGroupIndex].creaturePrefabs;
		int count = creaturePrefabs.Length;
		bool selectFirstFromList = false;

		if (roomNumber < 6 && count != 1)
		{
			// The scan starts at 1 because the first prefab is never checked and is always
			// eligible.
			for (int i = 1; i < count; i++)
			{
				if ( ! creaturePrefabs[i].characterClass.startingWeaponElement.IsAllowedInRoomNumberAsSecondaryElement(roomNumber))
				{
					selectFirstFromList = true;
					// One disallowed prefab is enough to switch to the filtered path, so the scan
					// stops at the first one.
					break;
				}
			}
		}

		if ( ! selectFirstFromList)
		{
			// We don't need to filter - choose anything.
			return creaturePrefabs[sf.GetRandomInt(0, count)];
		}
		else
		{
			// Reuses a list owned by game instead of allocating; it is cleared here, so its
			// previous contents are discarded on every filtered call.
			List<CreaturePrefab> filteredList = game.nonAllocCreaturePrefabs;
			filteredList.Clear();
			filteredList.Add(creaturePrefabs[0]); // First is always available.

			for (int i = 1; i < count; i++)
			{
				CreaturePrefab creaturePrefab = creaturePrefabs[i];

				if (creaturePrefab.characterClass.startingWeaponElement.IsAllowedInRoomNumberAsSecondaryElement(roomNumber))
				{
					filteredList.Add(creaturePrefab);
				}
			}
			return filteredList[sf.GetRandomInt(0, filteredList.Count)];
		}
	}

	public VesselExtension GetRandomVesselExtension(SeedFactory sf)
	{
		int index = sf.GetRandomInt(0, list_vesselExtensions.Count);
		return list_vesselExtensions[index];
	}

	/// <summary>
	/// Unlike the other lookups, a missing ID is not checked, so the Dictionary indexer throws
	/// KeyNotFoundException.
	/// </summary>
	public VesselExtension GetVesselExtension(VesselExtensionID extensionID)
	{
		return dict_vesselExtensions[extensionID];
	}
}}
