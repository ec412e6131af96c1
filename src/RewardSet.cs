/*
 * Builds the level-up rewards offered at a given creature level and carries them over the network.
 * The constructor fills slots in a fixed order: attack power, health, one mystery reward the
 * creature lacks unless it is repeatable, and from level four a bonus reward tied to one of the
 * first three slots. Every reward is then rolled from the same seed factory.
 * GetBonusRewardFromRegularReward maps the chosen regular reward to that bonus, and serialisation
 * writes rewards, level and any bonus index as header-prefixed blocks ending in the stop byte.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LiteNetLib.Utils;

namespace Tallowmere2
{
    public class RewardSet : TallowClass
    {
        public Reward[] rewards;
        public ushort creatureLevel;
        public sbyte bonusIndex;

        public bool OffersBonus { get { return bonusIndex > -1; } }

        public RewardSet(ushort newCreatureLevel, SeedFactory seedFactory_rewards, byte luck, List<Reward> currentCreatureRewards)
        {
            // -1 means no bonus; OffersBonus and the writer both test against it.
            bonusIndex = -1;
            creatureLevel = newCreatureLevel;
            // One reward per level up to 3, then always 4. A level below 2 only fills the
            // slots its array has.
            int rewardCount = creatureLevel <= 3 ? creatureLevel : 4;
            rewards = new Reward[rewardCount];

            // Both reward objects are built at every level, but each is stored only when its slot
            // exists.
            Reward_AttackPowerIncrease reward1 = new Reward_AttackPowerIncrease();
            reward1.consumeSoulGroup = true;
            if(rewardCount > 0)
            {
                rewards[0] = reward1;
            }

            Reward_HealthIncrease reward2 = new Reward_HealthIncrease();
            reward2.consumeSoulGroup = true;
            if(rewardCount > 1)
            {
                rewards[1] = reward2;
            }

            if(rewardCount > 2)
            {
                Reward rewardPrefab;
                // Keeps drawing until a prefab is repeatable or matches no RewardID in the
                // creature's current rewards; each draw advances the seed factory.
                do
                {
                    rewardPrefab = db2.GetRandomDemonStatueMysteryRewardPrefab(seedFactory_rewards);
                    if(rewardPrefab.CanBeAwardedMultipleTimes)
                    {
                        break;
                    }

                    bool foundPrefabInListAlready = false;
                    foreach(Reward thisReward in currentCreatureRewards)
                    {
                        if(thisReward.RewardID == rewardPrefab.RewardID)
                        {
                            foundPrefabInListAlready = true;
                            break;
                        }
                    }

                    if(foundPrefabInListAlready)
                    {
                        continue;
                    }
                    else
                    {
                        break;
                    }
                }
                while(true);
                
                Reward reward3 = rewardPrefab.NewRewardFromPrefab();
                reward3.consumeSoulGroup = true;
                rewards[2] = reward3;

                if(rewardCount > 3)
                {
                    Reward rewardPrefab_bonus;
                    // The cheat picks the bonus by ID and ties it to slot 0. Otherwise rewardCount
                    // is 4 here, so GetRandomInt(0, 3) gives 0, 1 or 2, one of the regular slots.
                    Cheat_ForceBonusReward cheat = game.cheat_forceBonusReward;
                    if(cheat.isEnabled)
                    {
                        rewardPrefab_bonus = db2.GetRewardPrefab(cheat.rewardID);
                        bonusIndex = 0;
                    }
                    else
                    {
                        rewardPrefab_bonus = db2.GetRandomDemonStatueBonusRewardPrefab(seedFactory_rewards);
                        bonusIndex = (sbyte)seedFactory_rewards.GetRandomInt(0, rewardCount - 1);
                    }

                    Reward reward4 = rewardPrefab_bonus.NewRewardFromPrefab();
                    // The bonus sits in slot 3 and is flagged as such; unlike the other three, its
                    // consumeSoulGroup is not set here.
                    reward4.ThisDemonStatueMysteryReward.isBonusReward = true;
                    rewards[3] = reward4;
                }
            }

            // Rolling happens after all slots are filled, in slot order, so the seed sequence each
            // reward receives depends on that order.
            foreach(Reward thisReward in rewards)
            {
                thisReward.Roll(seedFactory_rewards, VesselIntensity.Null, luck);
            }
        }

        public Reward GetBonusRewardFromRegularReward(Reward regularReward)
        {
            if(OffersBonus)
            {
                int index = Array.IndexOf(rewards, regularReward);
                // Only the regular reward at bonusIndex unlocks the bonus, read from slot 3; a
                // reward not in the array gives index -1 and returns null.
                if(index >= 0 && bonusIndex == index)
                {
                    return rewards[3];
                }
            }

            return null;
        }

        private const byte HeaderByte_Rewards = 1;
        private const byte HeaderByte_CreatureLevel = 2;
        private const byte HeaderByte_BonusIndex = 3;
        public RewardSet(NetDataReader reader)
        {
            bonusIndex = -1;
            while(reader.AvailableBytes > 0)
            {
                byte headerByte  = reader.GetByte();
                switch(headerByte)
                {
                    case HeaderByte_Rewards:
                    {
                        // The count is a single byte, matching the writer's cast of the length to
                        // byte.
                        int arrayLength = reader.GetByte();
                        this.rewards = new Reward[arrayLength];
                        for(int i = 0; i < arrayLength; i++)
                        {
                            Reward reward = Reward.NewFromReader(reader);
                            rewards[i] = reward;
                        }
                        break;
                    }
                    case HeaderByte_CreatureLevel: creatureLevel = reader.GetUShort(); break;
                    case HeaderByte_BonusIndex: bonusIndex = reader.GetSByte(); break;
                    case HeaderByte_Stop: return;
                }
            }
        }

        public void AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_Rewards);
            writer.Put((byte)rewards.Length);
            foreach(Reward reward in rewards)
            {
                reward.AddBytesToWriter(writer);
            }

            writer.Put(HeaderByte_CreatureLevel);
            writer.Put(creatureLevel);

            // The bonus index is written only when set; the reader defaults it to -1 when the
            // header is absent.
            if(bonusIndex > -1)
            {
                writer.Put(HeaderByte_BonusIndex);
                writer.Put(bonusIndex);
            }

            writer.Put(HeaderByte_Stop);
        }
    }
}
