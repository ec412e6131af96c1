/// <summary>
/// Holds one compile-time string constant per achievement, 89 in all, the same count as the
/// accessors in CloudIDs.AchievementIDs. The class sits in the global namespace, so code reaches it
/// as GPGSIds without a using directive. Because these are const, each value is copied into every
/// referencing assembly when that assembly compiles, so a changed value takes effect only after
/// callers are rebuilt. In return, the constants may appear in switch case labels, attribute
/// arguments and optional-parameter defaults.
/// </summary>
public static class GPGSIds {
	/// <summary>
	/// The declaration order is neither alphabetical nor grouped by theme: room milestones, quality
	/// ranks and character entries are interleaved, so look entries up by name rather than by
	/// position.
	/// </summary>
	public const string achievement_casualties = "ACHIEVEMENT_ID_PLACEHOLDER_01";
	public const string achievement_goats_for_days = "ACHIEVEMENT_ID_PLACEHOLDER_02";
	/// <summary>
	/// Per-character room 60 entries take the form achievement_room_60_&lt;character&gt;, as here
	/// with knight. There are ten of them, matching the ten ReachRoom60_&lt;character&gt; accessors
	/// in CloudIDs.
	/// </summary>
	public const string achievement_room_60_knight = "ACHIEVEMENT_ID_PLACEHOLDER_03";
	public const string achievement_i_meant_to_do_that = "ACHIEVEMENT_ID_PLACEHOLDER_04";
	public const string achievement_room_60_leaper = "ACHIEVEMENT_ID_PLACEHOLDER_05";
	public const string achievement_my_hero = "ACHIEVEMENT_ID_PLACEHOLDER_06";
	public const string achievement_fwoosh = "ACHIEVEMENT_ID_PLACEHOLDER_07";
	public const string achievement_room_60_bandit = "ACHIEVEMENT_ID_PLACEHOLDER_08";
	/// <summary>
	/// Mode milestones take the form achievement_&lt;mode&gt;_room_&lt;n&gt;. Online co-op has six
	/// of them, for rooms 10 to 60, spread through the list and starting with this room 40 entry.
	/// </summary>
	public const string achievement_online_coop_room_40 = "ACHIEVEMENT_ID_PLACEHOLDER_09";
	public const string achievement_deadly_to_the_tip = "ACHIEVEMENT_ID_PLACEHOLDER_10";
	public const string achievement_radiant_weaponry = "ACHIEVEMENT_ID_PLACEHOLDER_11";
	public const string achievement_the_nine = "ACHIEVEMENT_ID_PLACEHOLDER_12";
	public const string achievement_burn_baby_burn = "ACHIEVEMENT_ID_PLACEHOLDER_13";
	public const string achievement_bouncing_blaze = "ACHIEVEMENT_ID_PLACEHOLDER_14";
	/// <summary>
	/// The shieldbearer and weaponry constants form two parallel sets that share the same eight
	/// rank words: radiant, demonic, legendary, mythical, fabled, otherworldly, celestial and
	/// royal. That is 16 in all, the same count as the loot entries in CloudIDs.
	/// </summary>
	public const string achievement_mythical_shieldbearer = "ACHIEVEMENT_ID_PLACEHOLDER_15";
	public const string achievement_hack_n_slash = "ACHIEVEMENT_ID_PLACEHOLDER_16";
	public const string achievement_demonic_weaponry = "ACHIEVEMENT_ID_PLACEHOLDER_17";
	public const string achievement_legendary_weaponry = "ACHIEVEMENT_ID_PLACEHOLDER_18";
	public const string achievement_its_not_easy_being_green = "ACHIEVEMENT_ID_PLACEHOLDER_19";
	public const string achievement_shield_mastery = "ACHIEVEMENT_ID_PLACEHOLDER_20";
	public const string achievement_couch_coop_room_40 = "ACHIEVEMENT_ID_PLACEHOLDER_21";
	/// <summary>
	/// Couch co-op milestones are also scattered: 40, 60, 10, 30 and 20 appear here, and 50 appears
	/// much later in the list.
	/// </summary>
	public const string achievement_couch_coop_room_60 = "ACHIEVEMENT_ID_PLACEHOLDER_22";
	public const string achievement_couch_coop_room_10 = "ACHIEVEMENT_ID_PLACEHOLDER_23";
	public const string achievement_online_coop_room_60 = "ACHIEVEMENT_ID_PLACEHOLDER_24";
	public const string achievement_couch_coop_room_30 = "ACHIEVEMENT_ID_PLACEHOLDER_25";
	public const string achievement_couch_coop_room_20 = "ACHIEVEMENT_ID_PLACEHOLDER_26";
	public const string achievement_purple_slice = "ACHIEVEMENT_ID_PLACEHOLDER_27";
	public const string achievement_purple_death = "ACHIEVEMENT_ID_PLACEHOLDER_28";
	public const string achievement_fabled_weaponry = "ACHIEVEMENT_ID_PLACEHOLDER_29";
	public const string achievement_1000_paper_cuts = "ACHIEVEMENT_ID_PLACEHOLDER_30";
	public const string achievement_otherworldly_shieldbearer = "ACHIEVEMENT_ID_PLACEHOLDER_31";
	/// <summary>
	/// The double underscore is part of this identifier, so references must spell it exactly; a
	/// single underscore would name no member.
	/// </summary>
	public const string achievement_pride__accomplishment = "ACHIEVEMENT_ID_PLACEHOLDER_32";
	public const string achievement_whoops = "ACHIEVEMENT_ID_PLACEHOLDER_33";
	public const string achievement_i_fell_in_love_with_a_bushido_girl = "ACHIEVEMENT_ID_PLACEHOLDER_34";
	public const string achievement_for_a_zapping_good_time = "ACHIEVEMENT_ID_PLACEHOLDER_35";
	public const string achievement_mythical_weaponry = "ACHIEVEMENT_ID_PLACEHOLDER_36";
	public const string achievement_forever_swinging = "ACHIEVEMENT_ID_PLACEHOLDER_37";
	public const string achievement_going_viral = "ACHIEVEMENT_ID_PLACEHOLDER_38";
	public const string achievement_let_there_be_poison = "ACHIEVEMENT_ID_PLACEHOLDER_39";
	public const string achievement_my_sister_was_bitten_by_a_leaper = "ACHIEVEMENT_ID_PLACEHOLDER_40";
	public const string achievement_legendary_shieldbearer = "ACHIEVEMENT_ID_PLACEHOLDER_41";
	public const string achievement_key_whisperer = "ACHIEVEMENT_ID_PLACEHOLDER_42";
	public const string achievement_behind_the_mask = "ACHIEVEMENT_ID_PLACEHOLDER_43";
	public const string achievement_minor_fracture_detected = "ACHIEVEMENT_ID_PLACEHOLDER_44";
	public const string achievement_savior = "ACHIEVEMENT_ID_PLACEHOLDER_45";
	public const string achievement_fire_in_the_hole = "ACHIEVEMENT_ID_PLACEHOLDER_46";
	public const string achievement_celestial_shieldbearer = "ACHIEVEMENT_ID_PLACEHOLDER_47";
	public const string achievement_online_coop_room_30 = "ACHIEVEMENT_ID_PLACEHOLDER_48";
	public const string achievement_now_thats_what_i_call_overpowered = "ACHIEVEMENT_ID_PLACEHOLDER_49";
	public const string achievement_its_just_a_flesh_wound = "ACHIEVEMENT_ID_PLACEHOLDER_50";
	public const string achievement_fabled_shieldbearer = "ACHIEVEMENT_ID_PLACEHOLDER_51";
	public const string achievement_room_60_red_mage = "ACHIEVEMENT_ID_PLACEHOLDER_52";
	public const string achievement_room_60_catbeast = "ACHIEVEMENT_ID_PLACEHOLDER_53";
	public const string achievement_a_little_electricity_never_hurt_anyone = "ACHIEVEMENT_ID_PLACEHOLDER_54";
	public const string achievement_online_coop_room_10 = "ACHIEVEMENT_ID_PLACEHOLDER_55";
	public const string achievement_room_60_ghoul = "ACHIEVEMENT_ID_PLACEHOLDER_56";
	public const string achievement_radiant_shieldbearer = "ACHIEVEMENT_ID_PLACEHOLDER_57";
	public const string achievement_online_coop_room_50 = "ACHIEVEMENT_ID_PLACEHOLDER_58";
	public const string achievement_room_60_goatlord = "ACHIEVEMENT_ID_PLACEHOLDER_59";
	public const string achievement_conjure_this = "ACHIEVEMENT_ID_PLACEHOLDER_60";
	public const string achievement_room_60_outlander = "ACHIEVEMENT_ID_PLACEHOLDER_61";
	public const string achievement_conductive_fury = "ACHIEVEMENT_ID_PLACEHOLDER_62";
	public const string achievement_royal_weaponry = "ACHIEVEMENT_ID_PLACEHOLDER_63";
	public const string achievement_couch_coop_room_50 = "ACHIEVEMENT_ID_PLACEHOLDER_64";
	public const string achievement_royal_shieldbearer = "ACHIEVEMENT_ID_PLACEHOLDER_65";
	public const string achievement_poison_on_demand = "ACHIEVEMENT_ID_PLACEHOLDER_66";
	public const string achievement_oi_oi_oi = "ACHIEVEMENT_ID_PLACEHOLDER_67";
	public const string achievement_it_was_a_funny_angle = "ACHIEVEMENT_ID_PLACEHOLDER_68";
	/// <summary>
	/// Singleplayer milestones are declared in the order 20, 30, 10, 60, 40, 50. Nothing in the
	/// class depends on that order.
	/// </summary>
	public const string achievement_singleplayer_room_20 = "ACHIEVEMENT_ID_PLACEHOLDER_69";
	public const string achievement_singleplayer_room_30 = "ACHIEVEMENT_ID_PLACEHOLDER_70";
	public const string achievement_lightning_never_explodes_twice = "ACHIEVEMENT_ID_PLACEHOLDER_71";
	public const string achievement_singleplayer_room_10 = "ACHIEVEMENT_ID_PLACEHOLDER_72";
	public const string achievement_singleplayer_room_60 = "ACHIEVEMENT_ID_PLACEHOLDER_73";
	public const string achievement_pick_me_up = "ACHIEVEMENT_ID_PLACEHOLDER_74";
	public const string achievement_singleplayer_room_40 = "ACHIEVEMENT_ID_PLACEHOLDER_75";
	public const string achievement_singleplayer_room_50 = "ACHIEVEMENT_ID_PLACEHOLDER_76";
	public const string achievement_close_call = "ACHIEVEMENT_ID_PLACEHOLDER_77";
	public const string achievement_harvesting_101 = "ACHIEVEMENT_ID_PLACEHOLDER_78";
	public const string achievement_demonic_shieldbearer = "ACHIEVEMENT_ID_PLACEHOLDER_79";
	public const string achievement_hooded_wonder = "ACHIEVEMENT_ID_PLACEHOLDER_80";
	public const string achievement_room_60_bushido_girl = "ACHIEVEMENT_ID_PLACEHOLDER_81";
	public const string achievement_point_n_shoot = "ACHIEVEMENT_ID_PLACEHOLDER_82";
	public const string achievement_return_poison = "ACHIEVEMENT_ID_PLACEHOLDER_83";
	public const string achievement_room_60_crescent_warrior = "ACHIEVEMENT_ID_PLACEHOLDER_84";
	public const string achievement_celestial_weaponry = "ACHIEVEMENT_ID_PLACEHOLDER_85";
	public const string achievement_brains = "ACHIEVEMENT_ID_PLACEHOLDER_86";
	public const string achievement_otherworldly_weaponry = "ACHIEVEMENT_ID_PLACEHOLDER_87";
	public const string achievement_online_coop_room_20 = "ACHIEVEMENT_ID_PLACEHOLDER_88";
	/// <summary>
	/// Because these are constants on a static class, none of them can be reassigned at run time,
	/// and the set can be listed only through reflection.
	/// </summary>
	public const string achievement_i_dream_of_ogres = "ACHIEVEMENT_ID_PLACEHOLDER_89";
	}
