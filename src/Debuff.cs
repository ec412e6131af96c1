/*
 * Holds the base type for timed status effects, along with the database registration and the
 * network format. RebuildDebuffsForDatabase stores one template per DebuffID. NewFromReader peeks
 * at the ID, asks that template for a fresh instance, then reads the shared timer block and any
 * subclass data. AddBytesToWriter writes the matching layout: the ID, an optional timer block, a
 * terminator byte and then the subclass bytes. Public hooks forward to protected virtual ones, and
 * removal can queue an alterant rebuild on the creature.
 */
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public class Debuff : Alterant
    {
        /// <summary>
        /// Marker bytes in the serialised form: 1 comes before a timer block, and 255 ends the
        /// shared section ahead of any subclass data.
        /// </summary>
        const byte HeaderByte_TimerData = 1;
        const byte HeaderByte_NoMoreData = 255;

		public CreatureStatusLabel statusLabel;
		[Header("Assigned @ Runtime")]
		public Timer timer = new Timer();
        
        /// <summary>
        /// Cached lookup from db.debuffProfiles, filled the first time Profile is read.
        /// </summary>
        BuffProfile _profile;

        #region Database
		static public void RebuildDebuffsForDatabase(Database db)
		{
			db.debuffs.Clear();

			AddDebuffToDatabase(db, new Debuff_Stunned());
			AddDebuffToDatabase(db, new Debuff_Poisoned(0, 0, InventoryItemID.Null));
			AddDebuffToDatabase(db, new Debuff_Berserk());
			AddDebuffToDatabase(db, new Debuff_Healing());
			AddDebuffToDatabase(db, new Debuff_Haste());
			AddDebuffToDatabase(db, new Debuff_DoubleDamage());
			AddDebuffToDatabase(db, new Debuff_PoisonImmunity());
			AddDebuffToDatabase(db, new Debuff_WispHealing());

			AddDebuffToDatabase(db, new Debuff_MothersMilk_TempHealthRegen());
			AddDebuffToDatabase(db, new Debuff_OgresBlood_TempStunImmunity());
			AddDebuffToDatabase(db, new Debuff_ArcaneJuice_TempStunOnHit());
			AddDebuffToDatabase(db, new Debuff_VampireTears_TempLifeLeech());
			AddDebuffToDatabase(db, new Debuff_WerewolfFoam_TempHealthOnKill());
			AddDebuffToDatabase(db, new Debuff_KingsMarrow_TempGoldFind());
			AddDebuffToDatabase(db, new Debuff_PorcupineQuills());
			AddDebuffToDatabase(db, new Debuff_DistilledSparrow_TempMovementSpeed());
			AddDebuffToDatabase(db, new Debuff_ViperVenom_TempPoisonOnHit());
			AddDebuffToDatabase(db, new Debuff_DeathsBlend_TempDeathstrike());
			AddDebuffToDatabase(db, new Debuff_ArmadilloSweat_TempDamageReduction());
			AddDebuffToDatabase(db, new Debuff_WizardsBlood_TempDoubleDamage());
			AddDebuffToDatabase(db, new Debuff_KangarooBroth_TempKnockback());
			AddDebuffToDatabase(db, new Debuff_ConcentratedClover_TempLuck());
			AddDebuffToDatabase(db, new Debuff_PowerStar());
		}
		#endregion

		static void AddDebuffToDatabase(Database db, Debuff debuff)
		{
			// Templates are keyed by DebuffID, so each registered debuff must report its own
			// distinct ID.
			db.debuffs.Add(debuff.DebuffID, debuff);
		}

		#region Get

		public virtual DebuffID DebuffID
		{
			get
			{
				Debug.LogError("ERROR: DebuffID has not been overridden for " + GetType().Name);
				return DebuffID.Null;
			}
		}

		public static Debuff NewFromReader(NetDataReader reader)
		{
			// The ID is peeked rather than read, because ImportValuesFromReader reads the same ID
			// again and discards it, so the reader must still be positioned at the ID.
			DebuffID _debuffID = (DebuffID)reader.PeekUShort();
			// The template's NewDebuff creates the right subclass; the base NewDebuff logs an
			// error and returns null, so every registered subclass overrides it.
			Debuff _debuff = Database.Global.GetDebuffByID(_debuffID).NewDebuff(InventoryItemID.Null);
			_debuff.ImportValuesFromReader(reader);
			// Subclass data follows the 255 terminator, so this call must come after the shared
			// import has consumed that byte.
			_debuff._ImportValuesFromReader(reader);
			return _debuff;
		}

		public virtual Debuff NewDebuff(InventoryItemID newParentWeaponItemID)
		{
			Debug.LogError("ERROR: Debuff.NewDebuff has not been overridden for " + GetType().Name);
			return null;
		}
		#endregion

		#region Set

		public void ImportValuesFromDamageProfile(DamageProfile_Debuff damageProfile_debuff)
		{
			timer.SetNewDuration(damageProfile_debuff.duration);
			_ImportValuesFromDamageProfile(damageProfile_debuff);
		}

		public virtual void _ImportValuesFromDamageProfile(DamageProfile_Debuff damageProfile_debuff)
		{
		}
		#endregion

		public virtual bool CanHaveDurationExtended
		{
			get { return IsGood && !GenericHealthRegen; }
		}

		public virtual string Name
		{
			get { return "<Debuff.Name>"; }
		}

		public virtual string Description
		{
			get { return "<Debuff.Description>"; }
		}

		bool IsGood
		{
			get { return Profile.goodness == BuffGoodness.IsGood; }
		}

		public bool IsBad
		{
			get { return Profile.goodness == BuffGoodness.IsBad; }
		}

		public virtual bool Stuns
		{
			get { return false; }
		}

		public virtual bool Poisons
		{
			get { return false; }
		}

		public BuffProfile Profile
		{
			get
			{
				// Lazy lookup: the profile is fetched from db on first use and reused afterwards,
				// so DebuffID must already return the subclass's real ID by then.
				if (_profile == null)
				{
					_profile = db.debuffProfiles[DebuffID];
				}
				return _profile;
			}
		}

		public void OnUpdate()
		{
			_OnUpdate();
		}

		protected virtual void _OnUpdate()
		{
		}

		public void ImportValuesFromReader(NetDataReader reader)
		{
			reader.GetUShort();//ID already read, ignore.
			// Reads header bytes until it meets 255 or the reader runs out of bytes. A header
			// other than 1 or 255 is simply passed over, and nothing else is read for it.
			while (reader.AvailableBytes > 0)
			{
				byte _headerByte = reader.GetByte();
				switch (_headerByte)
				{
					case HeaderByte_TimerData:
						TimerData _nextTimerData = reader.GetTimerData();
						timer.ImportTimerData(_nextTimerData);
						break;
					case HeaderByte_NoMoreData:
						return;
				}
			}
		}

		public virtual void _ImportValuesFromReader(NetDataReader reader)
		{
		}

		public virtual void OnAboutToAffectCreaturePlayer()
		{
		}

		public virtual void OnAffectedCreatureDied(Creature creature)
		{
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put((ushort)DebuffID);
			// A finished timer writes no timer block, so on import the new instance keeps its
			// timer exactly as it was created.
			if (!timer.IsDone)
			{
				writer.Put(HeaderByte_TimerData);
				writer.Put(timer.TimerData);
			}
			// The terminator is always written, so the reader knows where subclass bytes begin.
			writer.Put(HeaderByte_NoMoreData);
			_AddBytesToWriter(writer);
		}

		public virtual void _AddBytesToWriter(NetDataWriter writer)
		{
		}

		public void OnAppliedToCreatureStruct(CreatureStruct creatureStruct)
		{
			_OnAppliedToCreatureStruct(creatureStruct);
		}

		protected virtual void _OnAppliedToCreatureStruct(CreatureStruct creatureStruct)
		{
		}

		public void OnRemovedFromCreatureStruct(CreatureStruct creatureStruct)
		{
			_OnRemovedFromCreatureStruct(creatureStruct);
			// Debuffs that change alterant stats return true here, so the creature's alterants are
			// rebuilt once the debuff has been removed.
			if (AlterantsShouldBeRebuiltUponApplicationOrRemoval)
			{
				creatureStruct.QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);
			}
		}

		public virtual bool AlterantsShouldBeRebuiltUponApplicationOrRemoval
		{
			get { return false; }
		}

		public virtual bool ShouldBeRemovedOnRoomTransition
		{
			get { return false; }
		}

		public virtual void _OnRemovedFromCreatureStruct(CreatureStruct creatureStruct)
		{
		}
    }
}
