/*
 * Base reward type that ties together registration, network transfer and application to a
 * creature. RebuildRewardsForDatabase fills the database with one instance per reward type, and
 * those instances serve as prefabs. NewFromReader peeks a reward's ID to find its prefab, gets a
 * blank copy from it and imports the values. Serialization writes the ID, the base header block
 * and then the subclass block, each block closed by 255. The consumeSoulGroup flag travels through
 * that base block, and RewardToCreature acts on it before applying the subclass effect, rebuilding
 * the creature's alterants and notifying players.
 */
using System.Text;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	public class Reward : Alterant
	{
		/// <summary>
		/// Its presence in the stream means consumeSoulGroup is true, and it carries no value byte;
		/// it must differ from 255, which ends the block.
		/// </summary>
		private const byte HeaderByte_ConsumeSoulGroup		= 0x01;
		

        /// <summary>
        /// When true, RewardToCreature consumes the creature's soul group with a spark and emits 40
        /// soul sparkles before the effect applies.
        /// </summary>
        public bool consumeSoulGroup;

		public const float NumberOfMainRewardsAsPercentage = .5f;
		
        /// <summary>
        /// Clearing all three collections first keeps a repeated rebuild from registering each
        /// reward twice.
        /// </summary>
        public static void RebuildRewardsForDatabase(Database2 db2)
        {
            db2.rewards.Clear();
            db2.demonStatueMysteryRewards.Clear();
            db2.demonStatueBonusRewards.Clear();

            // These instances are prefabs: NewFromReader finds them by RewardID and asks them for
            // fresh copies.
            AddRewardToDatabase(db2, new Reward_AttackPowerIncrease());
            AddRewardToDatabase(db2, new Reward_HealthIncrease());
            AddRewardToDatabase( db2, new Reward_Gold());
            AddRewardToDatabase( db2, new Reward_BlacksmithsBrew_AttackPowerIncrease());
            AddRewardToDatabase( db2, new Reward_MapleSyrup_HealthIncrease());
            AddRewardToDatabase( db2, new Reward_RabbitSmoothie_MovementSpeedIncrease());
            AddRewardToDatabase( db2, new Reward_GenieMist_LuckIncrease());

            // Mystery rewards also go into demonStatueMysteryRewards through the type check in
            // AddRewardToDatabase.
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_MovementSpeed());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_Luck());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_StunOnHitChance());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_DeathstrikeChance());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_AllResist());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_PhysicalResist());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ArcaneResist());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_FireResist());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_PoisonResist());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_LightningResist());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ElementalResist());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_CritChance());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_CritDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_LifestealChance());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_LifestealAmount());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_HealthOnKill());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_GoldFind());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_AttackPower());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_MaxHealth());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_InstantGold());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_HealthRegen());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_StunImmunity());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_PoisonImmunity());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_PainLimitPercentage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_MerchantDiscount());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_Magnetism());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_MultishotChance());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_BuffDurationExtension());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ChestFind());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_HeartFind());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraHeartHeal());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_Knockback());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraAxeDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraKatanaDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraBowDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraStunBombDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraFlailDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraLightningOrbDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraElementalBallDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraElementalStaffDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraGrenadeDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraBoomerangDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraScytheDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraPhysicalDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraArcaneDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraFireDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraLightningDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraPoisonDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraMeleeDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraRangedDamage());
            AddRewardToDatabase(db2, new DemonStatueMysteryReward_ExtraDamageAgainstElites());
        }

        /// <summary>
        /// The two checks are independent, so a single reward can land in both the mystery list and
        /// the bonus list besides the keyed collection.
        /// </summary>
        private static void AddRewardToDatabase(Database2 db2, Reward reward)
        {
            db2.rewards.Add(reward.RewardID, reward);
            if (reward is DemonStatueMysteryReward)
            {
                db2.demonStatueMysteryRewards.Add(reward);
            }
            if (reward.CanBeDemonStatueBonusReward)
            {
                db2.demonStatueBonusRewards.Add(reward);
            }
        }
		
		
		public static Reward NewFromReader(NetDataReader reader)
		{
            // The peek leaves the read position unchanged, which lets ImportValuesFromReader read
            // the same ID again and keeps both in step.
            RewardID alterantID = (RewardID)reader.PeekUShort();
            // The base NewRewardFromPrefab returns null, so every registered reward type needs its
            // own override for this line to get an object.
            Reward newAlterant = Database.Global.database2.GetRewardPrefab(alterantID).NewRewardFromPrefab();
			newAlterant.ImportValuesFromReader(reader);
			return newAlterant;
		}

		/// <summary>
		/// Overrides return a new blank instance of their own type, whose fields Roll or
		/// ImportValuesFromReader then fill in.
		/// </summary>
		public virtual Reward NewRewardFromPrefab()
		{
			Debug.LogError("ERROR: NewRewardFromPrefab has not been overridden");
			return null;
		}

        public virtual bool CanBeAwardedMultipleTimes { get { return true; } }


		public virtual Sprite NotificationSprite				{ get { return game.notificationSystem.icon_attributeCross; } }
		
		
		/// <summary>
		/// Byte layout: two ID bytes, 0x01 only when consumeSoulGroup is true, 255, then the
		/// subclass block. For example, a flagged attack-power reward writes ID, 0x01, 255, 0x01,
		/// amount, 255.
		/// </summary>
		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put((ushort)RewardID);

            if (consumeSoulGroup) writer.Put(HeaderByte_ConsumeSoulGroup);

			// This terminator stops the reader's header loop. Without it, that loop would go on
			// reading into the subclass bytes.
			writer.Put((byte)255);
			_AddBytesToWriter(writer);
		}
		
		
		/// <summary>
		/// Overrides write header/value pairs and close them with their own 255.
		/// </summary>
		protected virtual void _AddBytesToWriter(NetDataWriter writer) {}
		
		
		/// <summary>
		/// Reads in the same order AddBytesToWriter wrote. Unknown header bytes are skipped without
		/// reading a value, and the loop also stops when the bytes run out. The flag is only ever
		/// set true here, since a fresh instance starts false.
		/// </summary>
		public void ImportValuesFromReader(NetDataReader reader)
		{
			// Discards the ID that NewFromReader only peeked, which keeps the position aligned
			// with the header block.
			reader.GetUShort();
			
			bool isReadingData = true;
			while (reader.AvailableBytes > 0 && isReadingData)
			{
				byte headerByte = reader.GetByte();
				switch (headerByte)
				{
					case HeaderByte_ConsumeSoulGroup:
						consumeSoulGroup = true;
						break;
					case 255:
						isReadingData = false;
						break;
				}
			}
			
			// The subclass resumes right after the base terminator.
			_ImportValuesFromReader(reader);
		}
		
		
		protected virtual void _ImportValuesFromReader(NetDataReader reader) {}

        /// <summary>
        /// It serves as both the registry key and the wire ID, so each registered type must
        /// override it; the base only logs an error and returns Null.
        /// </summary>
        public virtual RewardID RewardID { get { Debug.LogError("ERROR: RewardID is not overridden"); return RewardID.Null;  } }

        public virtual RewardProfile RewardProfile { get { return db2.rewardProfile_default; } }

        public virtual string Name { get { return "<Reward.Name>"; } }

        /// <summary>
        /// Puts RewardString into the localized template at [reward].
        /// </summary>
        public virtual string Description { get { return GetString("Reward_GainReward").Replace("[reward]", RewardString); } }

        public virtual string RewardString { get {return "<Reward.RewardString>";}}

        /// <summary>
        /// The base does nothing; overrides choose values from the seed, vessel intensity or luck.
        /// </summary>
        public virtual void Roll(SeedFactory seedFactory, VesselIntensity newIntensity, byte luck)
        {

        }

		/// <summary>
		/// Chooses the notification title key: "Reward_RewardEarned" when true, otherwise
		/// "Reward_EffectApplied".
		/// </summary>
		public virtual bool IsDemonStatueReward									{ get { return false; } }

		/// <summary>
		/// When true, AddRewardToDatabase also puts the reward into demonStatueBonusRewards.
		/// </summary>
		public virtual bool CanBeDemonStatueBonusReward							{ get { return false; } }

		public virtual DemonStatueMysteryReward ThisDemonStatueMysteryReward	{ get { return null; } }

        /// <summary>
        /// Order matters: soul consumption, then the subclass effect, then the alterant rebuild, so
        /// the rebuild sees the new effect. Only creatures with a player get a notification.
        /// </summary>
        public void RewardToCreature(CreatureStruct creatureStruct)
        {
            if (consumeSoulGroup)
            {
                bool withSpark = true;
                creatureStruct.ConsumeSoulGroup(withSpark);
                creatureStruct.creature.EmitSoulSparkles(40);
            }

            _RewardToCreature(creatureStruct);

            // Queued after _RewardToCreature so the rebuild includes whatever the effect just
            // changed.
            creatureStruct.QueueAlterantsForRebuilding(AlterantRebuildFilter.empty);

            if (creatureStruct.creature.player)
            {


                StringBuilder messageFormat;
                // With two or more human players the message names the receiver through [player];
                // with one it uses the second-person key. Either way a newline and RewardString
                // follow.
                if (game.TotalHumanPlayers > 1)
                {
                    messageFormat = New.StringBuilder(GetString("Reward_PlayerGained")).Replace("[player]", creatureStruct.ParentPlayerStruct.Name).AddNewLine().Add(RewardString);
                }
                else
                {
                    messageFormat = New.StringBuilder(GetString("Reward_YouHaveGained")).AddNewLine().Add(RewardString);
                }

                NotificationSystem notificationSystem = game.notificationSystem;

                string key = IsDemonStatueReward ? "Reward_RewardEarned" : "Reward_EffectApplied";
                // Uses the reward's sprite, the default color profile and 8f as the last argument.
                NotificationSystem.CreateNotification(NotificationSprite, GetString(key), messageFormat.ToString(), notificationSystem.colorProfile_default, 8f);
            }
        }

		/// <summary>
		/// The base does nothing, so a reward without an override only consumes the soul group,
		/// triggers the rebuild and notifies.
		/// </summary>
		public virtual void _RewardToCreature(CreatureStruct creatureStruct) {}
	}
}
