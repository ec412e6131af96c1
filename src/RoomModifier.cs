/*
 * Registers every room modifier in the database, picks random modifiers for each room, and
 * declares the flags that subclasses override to describe their effects.
 * PopulateRandomRoomModifiersForRoom copies the registered modifiers into a shared candidate list.
 * It then repeatedly draws one with the room's SeedFactory, adds it to the room with its rolled
 * custom data, and asks that modifier to strike out clashing candidates. Each subclass's
 * PopulateIncompatibleModifiers override calls some of the protected
 * PopulateIncompatibleModifiers_ helpers. These helpers test the candidates' flags and gather
 * clashes in the shared ModsToRemove list. Selection draws from Database.Global.roomModifiers, so
 * RebuildRoomModifiersForDatabase must have filled it first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using InControl;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	public class RoomModifier : Alterant
	{
		/*
		 *	If you are creating a new RoomModifier, please be sure to add it to RoomModifier.RebuildRoomModifiersForDatabase!
		 */
		public static void RebuildRoomModifiersForDatabase(Database db)
		{
			// Both collections are cleared first so that a rebuild replaces the registry;
			// otherwise Dictionary.Add would throw on the repeated IDs. The order of registration
			// fixes each modifier's index, and that index is what a seeded random draw picks.
			db.roomModifiers.Clear();
			db.dict_roomModifiers.Clear();
			AddToDatabase(db, new RoomModifier_Bloatastic());
			AddToDatabase(db, new RoomModifier_Spiky());
			AddToDatabase(db, new RoomModifier_DoubleTrouble());
			AddToDatabase(db, new RoomModifier_LargeProjectiles());
			AddToDatabase(db, new RoomModifier_HugeProjectiles());
			AddToDatabase(db, new RoomModifier_ExtraAttacks());
			AddToDatabase(db, new RoomModifier_ExtraKnockback());
			AddToDatabase(db, new RoomModifier_TankyMonsters());
			AddToDatabase(db, new RoomModifier_SquishyMonsters());
			AddToDatabase(db, new RoomModifier_ManyElites());
			AddToDatabase(db, new RoomModifier_ExtraChests());
			AddToDatabase(db, new RoomModifier_DropGoldOnReceiveDamage());
			AddToDatabase(db, new RoomModifier_MoreGoldOnDeath());
			AddToDatabase(db, new RoomModifier_NoHealing());
			AddToDatabase(db, new RoomModifier_NoTraps());
			AddToDatabase(db, new RoomModifier_ManyTraps());
			AddToDatabase(db, new RoomModifier_ArcaneNightmare());
			AddToDatabase(db, new RoomModifier_MeleeOnly());
			AddToDatabase(db, new RoomModifier_RangedOnly());
			AddToDatabase(db, new RoomModifier_KatanasOnly());
			AddToDatabase(db, new RoomModifier_AxesOnly());
			AddToDatabase(db, new RoomModifier_ElementalBallsOnly());
			AddToDatabase(db, new RoomModifier_ElementalStaffsOnly());
			AddToDatabase(db, new RoomModifier_BowsOnly());
			AddToDatabase(db, new RoomModifier_StunBombsOnly());
			AddToDatabase(db, new RoomModifier_BloatsOnly());
			AddToDatabase(db, new RoomModifier_ScythesOnly());
			AddToDatabase(db, new RoomModifier_LightningOrbsOnly());
			AddToDatabase(db, new RoomModifier_BoomerangsOnly());
			AddToDatabase(db, new RoomModifier_GrenadesOnly());
			AddToDatabase(db, new RoomModifier_PoisonNightmare());
			AddToDatabase(db, new RoomModifier_NoWaypoint());
			AddToDatabase(db, new RoomModifier_SlowProjectiles());
			AddToDatabase(db, new RoomModifier_SmallRoom());
			AddToDatabase(db, new RoomModifier_MediumRoom());
			AddToDatabase(db, new RoomModifier_LargeRoom());
			AddToDatabase(db, new RoomModifier_LovelyLoot());
			AddToDatabase(db, new RoomModifier_RandomBodies());
			AddToDatabase(db, new RoomModifier_HealthRegen());
			AddToDatabase(db, new RoomModifier_BulletHell());
			AddToDatabase(db, new RoomModifier_FlailsOnly());
			AddToDatabase(db, new RoomModifier_Penniless());
			AddToDatabase(db, new RoomModifier_Heartless());
			AddToDatabase(db, new RoomModifier_Hearty());
			AddToDatabase(db, new RoomModifier_FromTheGrave());
			AddToDatabase(db, new RoomModifier_Tilted());
			AddToDatabase(db, new RoomModifier_Bouncy());
		}
		/// <summary>
		/// Each modifier needs its own overridden ID, because Dictionary.Add throws
		/// ArgumentException on a duplicate key and the base ID getter returns RoomModifierID.Null.
		/// </summary>
		private static void AddToDatabase(Database db, RoomModifier mod)
		{
			db.roomModifiers.Add(mod);
			db.dict_roomModifiers.Add(mod.ID, mod);
		}

		/// <summary>
		/// The default is data tagged RoomModifierID.Null, so Exists is false, and it draws nothing
		/// from the SeedFactory, leaving the seeded sequence where it was.
		/// </summary>
		public virtual RoomModifierCustomData RollCustomData(SeedFactory sf)
		{
			return new RoomModifierCustomData(RoomModifierID.Null, 0.0f);
		}
		public static void PopulateRandomRoomModifiersForRoom(DungeonRoomStruct roomStruct, SeedFactory seedFactory, ushort roomNumber, bool creatingKittenChamber)
		{
			var game = Game.Global;
			var cheat = game.cheat_forceRoomModifiers;

			// With the cheat on and a specific list set, the room gets exactly those modifiers in
			// list order, with no count limit and no compatibility filtering.
			if (cheat.isEnabled && cheat.TotalSpecificModifiers > 0) {
				roomStruct.ClearRoomModifiers();
				foreach (var mod in cheat.SpecificModifiers) {
					roomStruct.AddRoomModifierAndRollCustomData(mod, seedFactory);
				}
				return;
			}
			else if (cheat.isEnabled == false) {
				// In normal play, rooms 1 to 5 and kitten chambers get no modifiers; an enabled
				// cheat without a specific list skips this rule.
				if (roomNumber <= 5 || creatingKittenChamber)
					return;
			}

			// The count rises by one every five rooms: room 12 gives floor(12 / 5) = 2, and room
			// 27 gives 5.
			ushort modMax = (cheat.isEnabled) ? cheat.totalModifiers : (ushort)Mathf.FloorToInt((float)roomNumber / 5.0f);

			// The cap applies only outside the cheat, so room 40 (floor 8) still gets 5.
			if (cheat.isEnabled == false && modMax > 5) {
				modMax = 5;
			}

			// Demo builds ramp faster: rooms 11 to 14 get 2, 3, 4 and 5 where the formula gives 2
			// for each.
			if (cheat.isEnabled == false && App.Global.isDemo) {
				switch (roomNumber) {
				case 11:
					modMax = 2;
					break;
				case 12:
					modMax = 3;
					break;
				case 13:
					modMax = 4;
					break;
				case 14:
					modMax = 5;
					break;
				default:
					break;
				}
			}

			// poss is a list owned by Game and reused on every call, so it is cleared before it is
			// refilled.
			var poss = game.nonAllocRoomModifiers; poss.Clear();
			foreach (var item in Database.Global.roomModifiers) {
				// A modifier is left out when its forced density equals the room number; the
				// default of -1 never matches, because roomNumber is unsigned.
				if (item.ForceMonsterDensity == roomNumber)
					continue;
				poss.Add(item);
			}

			roomStruct.ClearRoomModifiers();

			// Each pass adds a randomly indexed candidate and stops once the room holds modMax
			// modifiers. Otherwise the pick and everything it clashes with leave the pool, so an
			// emptied pool can end with fewer than modMax.
			while (poss.Count > 0) {
				int idx = seedFactory.GetRandomInt(0,poss.Count);
				var mod = poss[idx];
				roomStruct.AddRoomModifierAndRollCustomData(mod, seedFactory);
				if (roomStruct.TotalRoomModifiers >= modMax)
					break;
				// Without this RemoveAt, a modifier whose rules do not exclude its own kind, such
				// as one with no PopulateIncompatibleModifiers override, could be drawn twice.
				poss.RemoveAt(idx);
				mod.RemoveIncompatibleModifiers(poss);
			}
		}

		/// <summary>
		/// Every subclass is expected to override this; the base getter logs an error and returns
		/// Null, which would then become the registry key.
		/// </summary>
		public virtual RoomModifierID ID {
			get {
				Debug.LogError("ERROR: RoomModifierID is not set for " + GetType().Name);
				return RoomModifierID.Null;
			}
		}
		public virtual string Name
		{
			get
			{
				return ID.ToString();
			}
		}

		public virtual void ApplyChangesToDungeonRoom(DungeonRoomStruct roomStruct)
		{
		}

		/// <summary>
		/// This list belongs to Game and is shared by all modifiers, so only one
		/// RemoveIncompatibleModifiers call can use it at a time.
		/// </summary>
		protected List<RoomModifier> ModsToRemove {
			get {
				return game.roomModifiersToRemove;
			}
		}
		/// <summary>
		/// Clashes are collected first and removed afterwards, because removing from possibleMods
		/// while a helper walks it with foreach would throw InvalidOperationException.
		/// </summary>
		public void RemoveIncompatibleModifiers(List<RoomModifier> possibleMods)
		{
			ModsToRemove.Clear();
			PopulateIncompatibleModifiers(possibleMods);
			foreach (var item in ModsToRemove) {
				possibleMods.Remove(item);
			}
		}
		/// <summary>
		/// Overrides call one or more of the helpers below; the default adds nothing, so a modifier
		/// without an override excludes no candidate.
		/// </summary>
		public virtual void PopulateIncompatibleModifiers(List<RoomModifier> possibleMods)
		{
		}
		/// <summary>
		/// Excludes every candidate that also fills the room with a creature, forces a weapon or
		/// sets RandomBodies.
		/// </summary>
		protected void PopulateIncompatibleModifiers_FillHalfRoomWithCreaturePrefabID(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.FillHalfRoomWithCreaturePrefabID != CreaturePrefabID.Null
					|| mod.FillWholeRoomWithCreaturePrefabID != CreaturePrefabID.Null
					|| mod.ForceWeaponID != InventoryItemID.Null
					|| mod.RandomBodies) {
					ModsToRemove.Add(mod);
				}
			}
		}
		/// <summary>
		/// The half-room rule, with element-requiring modifiers also excluded.
		/// </summary>
		protected void PopulateIncompatibleModifiers_FillWholeRoomWithCreaturePrefabID(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.FillHalfRoomWithCreaturePrefabID != CreaturePrefabID.Null
					|| mod.FillWholeRoomWithCreaturePrefabID != CreaturePrefabID.Null
					|| mod.ForceWeaponID != InventoryItemID.Null
					|| mod.RequireElement != null
					|| mod.RandomBodies) {
					ModsToRemove.Add(mod);
				}
			}
		}
		protected void PopulateIncompatibleModifiers_HighChanceTrapGroup(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.HighChanceTrapGroup != null
					|| mod.NoTraps) {
					ModsToRemove.Add(mod);
				}
			}
		}
		/// <summary>
		/// The default density of -1 passes this test.
		/// </summary>
		protected void PopulateIncompatibleModifiers_MobsSpawnInPairs(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				//	Spawning 2x creatures will outweigh 4x the default monster count OR creatures-in-pairs.
				if (mod.ForceMonsterDensity > 30 || mod.MobsSpawnInPairs) {
					ModsToRemove.Add(mod);
				}
			}
		}
		/// <summary>
		/// A whole-room fill is also excluded when db shows its class's starting weapon is not
		/// ranged.
		/// </summary>
		protected void PopulateIncompatibleModifiers_ProjectileSize(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.ProjectileSize != null
					|| mod.MeleeOnly
					)
				{
					ModsToRemove.Add(mod);
				}
				else if (mod.FillWholeRoomWithCreaturePrefabID != CreaturePrefabID.Null && db.GetCreaturePrefabByID(mod.FillWholeRoomWithCreaturePrefabID).characterClass.startingWeapon.IsRangedWeapon == false) {
					ModsToRemove.Add(mod);
				}
			}
		}
		protected void PopulateIncompatibleModifiers_ProjectileSpeed(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.ProjectileSpeed != ProjectileSpeed.Default
					|| mod.MeleeOnly
					)
				{
					ModsToRemove.Add(mod);
				}
				else if (mod.FillWholeRoomWithCreaturePrefabID != CreaturePrefabID.Null && db.GetCreaturePrefabByID(mod.FillWholeRoomWithCreaturePrefabID).characterClass.startingWeapon.IsRangedWeapon == false) {
					ModsToRemove.Add(mod);
				}
			}
		}
		protected void PopulateIncompatibleModifiers_ExtraAttacks(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.FillWholeRoomWithCreaturePrefabID == CreaturePrefabID.Enemy_Bloat)
				{
					ModsToRemove.Add(mod);
				}
			}
		}
		protected void PopulateIncompatibleModifiers_ExtraKnockback(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.KnockbackProfile != null)
				{
					ModsToRemove.Add(mod);
				}
			}
		}
		protected void PopulateIncompatibleModifiers_HealthChanger(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.TankyMonsters || mod.SquishyMonsters)
				{
					ModsToRemove.Add(mod);
				}
			}
		}
		protected void PopulateIncompatibleModifiers_NoTraps(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.HighChanceTrapGroup != null || mod.ManyTraps) {
					ModsToRemove.Add(mod);
				}
			}
		}
		protected void PopulateIncompatibleModifiers_ManyTraps(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.NoTraps || mod.ManyTraps) {
					ModsToRemove.Add(mod);
				}
			}
		}
		/// <summary>
		/// This reads the modifier's own RequireElement, so only a modifier with a non-null element
		/// may call it. A half-room fill is kept only if its creature's starting weapon profile has
		/// an element pair for that element.
		/// </summary>
		protected void PopulateIncompatibleModifiers_RequireElement(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.RequireElement != null
					|| mod.ForceWeaponID != InventoryItemID.Null
					|| mod.FillWholeRoomWithCreaturePrefabID != CreaturePrefabID.Null
					)
				{
					ModsToRemove.Add(mod);
				}
				else {
					var prefab = mod.FillHalfRoomWithCreaturePrefab;
					if (prefab != null) {
						// Arcane with bloats skips the weapon check: with ArcaneNightmare against
						// Bloatastic the condition is false, so Bloatastic stays.
						if (RequireElement.id != ElementID.Arcane || prefab.id != CreaturePrefabID.Enemy_Bloat) {
							if (!prefab.characterClass.startingWeapon.profile.HasElementPairForElement(RequireElement)) {
								ModsToRemove.Add(mod);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Half-room fills are excluded when their creature's starting weapon is not melee; the
		/// ranged rule below mirrors this for ranged weapons.
		/// </summary>
		protected void PopulateIncompatibleModifiers_MeleeOnly(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.RangedOnly
					|| mod.ProjectileSize != null
					|| mod.FillWholeRoomWithCreaturePrefabID != CreaturePrefabID.Null
					)
				{
					ModsToRemove.Add(mod);
				}
				else if (mod.FillHalfRoomWithCreaturePrefabID != CreaturePrefabID.Null && db.GetCreaturePrefabByID(mod.FillHalfRoomWithCreaturePrefabID).characterClass.startingWeapon.IsMeleeWeapon == false) {
					ModsToRemove.Add(mod);
				}
			}
		}
		protected void PopulateIncompatibleModifiers_RangedOnly(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.MeleeOnly
					|| mod.FillWholeRoomWithCreaturePrefabID != CreaturePrefabID.Null
					)
				{
					ModsToRemove.Add(mod);
				}
				else if (mod.FillHalfRoomWithCreaturePrefabID != CreaturePrefabID.Null && db.GetCreaturePrefabByID(mod.FillHalfRoomWithCreaturePrefabID).characterClass.startingWeapon.IsRangedWeapon == false) {
					ModsToRemove.Add(mod);
				}
			}
		}
		protected void PopulateIncompatibleModifiers_BulletHell(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.MeleeOnly)
				{
					ModsToRemove.Add(mod);
				}
				else if (mod.ForceWeaponID != InventoryItemID.Null && db.GetWeaponPrefab(mod.ForceWeaponID).IsRangedWeapon == false) {
					ModsToRemove.Add(mod);
				}
			}
		}
		/// <summary>
		/// The lookup uses this modifier's own ForceWeaponID, so only weapon-forcing modifiers may
		/// call it. When that weapon is not ranged, projectile size and speed modifiers are
		/// excluded too.
		/// </summary>
		protected void PopulateIncompatibleModifiers_ForceWeapon(List<RoomModifier> possibleMods)
		{
			var prefab = db.GetWeaponPrefab(ForceWeaponID);
			foreach (var mod in possibleMods) {
				if (mod.MeleeOnly
					|| mod.RangedOnly
					|| mod.FillHalfRoomWithCreaturePrefabID != CreaturePrefabID.Null
					|| mod.FillWholeRoomWithCreaturePrefabID != CreaturePrefabID.Null
					|| mod.RequireElement != null
					|| mod.ForceWeaponID != InventoryItemID.Null
				) {
					ModsToRemove.Add(mod);
				}
				else if (!prefab.IsRangedWeapon) {
					if (mod.ProjectileSize != null
						|| mod.ProjectileSpeed != ProjectileSpeed.Default
					) {
						ModsToRemove.Add(mod);
					}
				}
			}
		}

		protected void PopulateIncompatibleModifiers_MonsterDensity(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.ForceMonsterDensity > 0) {
					ModsToRemove.Add(mod);
				}
			}
		}
		protected void PopulateIncompatibleModifiers_RandomBodies(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.FillHalfRoomWithCreaturePrefabID != CreaturePrefabID.Null
					|| mod.FillWholeRoomWithCreaturePrefabID != CreaturePrefabID.Null
					) {
					ModsToRemove.Add(mod);
				}
			}
		}
		/// <summary>
		/// This and GoldIsAllowed form a pair: one removes modifiers that produce gold, and the
		/// other removes modifiers that stop enemies giving gold.
		/// </summary>
		protected void PopulateIncompatibleModifiers_NoGoldAllowed(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.DropGoldOnReceiveDamage
					|| mod.MoreGoldOnDeath
					) {
					ModsToRemove.Add(mod);
				}
			}
		}
		protected void PopulateIncompatibleModifiers_GoldIsAllowed(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.NoGoldFromEnemies) {
					ModsToRemove.Add(mod);
				}
			}
		}
		/// <summary>
		/// NoHealing and MobsAlwaysDropHearts exclude the same three flags, their own included, so
		/// each rules out the other.
		/// </summary>
		protected void PopulateIncompatibleModifiers_NoHealing(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.NoHeartsFromEnemies
					|| mod.MobsAlwaysDropHearts
					|| mod.NoHealing
					) {
					ModsToRemove.Add(mod);
				}
			}
		}
		protected void PopulateIncompatibleModifiers_MobsAlwaysDropHearts(List<RoomModifier> possibleMods)
		{
			foreach (var mod in possibleMods) {
				if (mod.NoHeartsFromEnemies
					|| mod.NoHealing
					|| mod.MobsAlwaysDropHearts
					) {
					ModsToRemove.Add(mod);
				}
			}
		}

		public CreaturePrefab FillHalfRoomWithCreaturePrefab {
			get {
				if (FillHalfRoomWithCreaturePrefabID == CreaturePrefabID.Null)
					return null;
				return db.GetCreaturePrefabByID(FillHalfRoomWithCreaturePrefabID);
			}
		}
		public CreaturePrefab FillWholeRoomWithCreaturePrefab {
			get {
				if (FillWholeRoomWithCreaturePrefabID == CreaturePrefabID.Null)
					return null;
				return db.GetCreaturePrefabByID(FillWholeRoomWithCreaturePrefabID);
			}
		}
		/// <summary>
		/// The defaults below are the neutral values the helpers test against: Null IDs, null
		/// references and false.
		/// </summary>
		public virtual CreaturePrefabID FillHalfRoomWithCreaturePrefabID {
			get {
				return CreaturePrefabID.Null;
			}
		}
		public virtual CreaturePrefabID FillWholeRoomWithCreaturePrefabID {
			get {
				return CreaturePrefabID.Null;
			}
		}
		public virtual float GetTiltedAngle(DungeonRoomStruct roomStruct)
		{
			return 0.0f;
		}
		public virtual TrapGroup HighChanceTrapGroup {
			get {
				return null;
			}
		}
		public virtual bool MobsSpawnInPairs {
			get {
				return false;
			}
		}
		public virtual bool ExtraAttacks {
			get {
				return false;
			}
		}
		public virtual bool ManyElites {
			get {
				return false;
			}
		}
		public virtual bool ExtraChests {
			get {
				return false;
			}
		}
		public virtual bool DropGoldOnReceiveDamage {
			get {
				return false;
			}
		}
		public virtual bool MoreGoldOnDeath {
			get {
				return false;
			}
		}
		public virtual bool NoHealing {
			get {
				return false;
			}
		}
		public virtual bool NoTraps {
			get {
				return false;
			}
		}
		public virtual bool ManyTraps {
			get {
				return false;
			}
		}
		public virtual Element RequireElement {
			get {
				return null;
			}
		}
		public virtual bool MeleeOnly {
			get {
				return false;
			}
		}
		public virtual bool RangedOnly {
			get {
				return false;
			}
		}
		public virtual InventoryItemID ForceWeaponID {
			get {
				return InventoryItemID.Null;
			}
		}
		public virtual bool NoWaypoint {
			get {
				return false;
			}
		}
		/// <summary>
		/// -1 means no forced density; the helpers exclude values above 0 or 30.
		/// </summary>
		public virtual int ForceMonsterDensity {
			get {
				return -1;
			}
		}
		public virtual bool LovelyLoot {
			get {
				return false;
			}
		}
		public virtual bool RandomBodies {
			get {
				return false;
			}
		}
		public virtual bool NoGoldFromEnemies {
			get {
				return false;
			}
		}
		public virtual bool NoHeartsFromEnemies {
			get {
				return false;
			}
		}
		public virtual bool MobsAlwaysDropHearts {
			get {
				return false;
			}
		}
		public virtual PhysicsMaterial2D PhysicsMaterial {
			get {
				return null;
			}
		}
	}
}
