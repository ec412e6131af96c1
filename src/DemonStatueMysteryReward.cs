/*
 * Base class for demon statue mystery rewards. Roll picks one of three StatIncreaseAmount tiers,
 * and isBonusReward switches derived values to a smaller scale. Subclasses turn the tier and flag
 * into one stat and its text, and the two protected properties here give weapon and element damage
 * on the same scheme. The tier and flag travel over the network as tagged fields closed by an end
 * byte, and rewarding hands the whole object to the creature.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
    public class DemonStatueMysteryReward : Reward
    {
        /// <summary>
        /// Tags for the packet; the bonus tag carries no value after it.
        /// </summary>
        private const byte HeaderByte_StatIncreaseAmount = 1;
        private const byte HeaderByte_IsBonusReward = 2;
        private const byte HeaderByte_EndOfPacket = 255;

        [Header("Assigned @ Runtime")]
        public StatIncreaseAmount amount;
        /// <summary>
        /// Not set by Roll; it comes from the packet or from code outside this class.
        /// </summary>
        public bool isBonusReward;

        public override bool IsDemonStatueReward => true;
        public override DemonStatueMysteryReward ThisDemonStatueMysteryReward => this;

        /// <summary>
        /// Bonus rewards give 1, 2 or 3 by tier; normal rewards start at 6 and add 0, 1 or 2,
        /// giving 6, 7 or 8. A tier outside the cases yields 0 for a bonus reward and 6 otherwise.
        /// </summary>
        protected uint ExtraWeaponDamage
        {
            get
            {
                int calc = 0;
                if(isBonusReward)
                {
                    switch (amount)
                    {
                        case StatIncreaseAmount.ALittle:
                            calc = 1;
                            break;
                        case StatIncreaseAmount.Average:
                            calc = 2;
                            break;
                        case StatIncreaseAmount.ALot:
                            calc = 3;
                            break;
                    }
                }
                else
                {
                    calc = 6;
                    switch (amount)
                    {
                        case StatIncreaseAmount.Average:
                            calc++;
                            break;
                        case StatIncreaseAmount.ALot:
                            calc += 2;
                            break;
                    }
                }
                return (uint)calc;
            }
        }

        /// <summary>
        /// Same table as ExtraWeaponDamage, except the normal path drops one, giving 5, 6 or 7.
        /// </summary>
        protected uint ExtraElementTypeDamage
        {
            get
            {
                int calc = 0;
                if (isBonusReward)
                {
                    switch (amount)
                    {
                        case StatIncreaseAmount.ALittle:
                            calc = 1;
                            break;
                        case StatIncreaseAmount.Average:
                            calc = 2;
                            break;
                        case StatIncreaseAmount.ALot:
                            calc = 3;
                            break;
                    }
                }
                else
                {
                    calc = 6;
                    switch (amount)
                    {
                        case StatIncreaseAmount.Average:
                            calc++;
                            break;
                        case StatIncreaseAmount.ALot:
                            calc += 2;
                            break;
                    }
                    // Applied only on the normal path; bonus values stay at 1 to 3.
                    calc--;
                }
                return (uint)calc;
            }
        }

        /// <summary>
        /// Star icon for bonus rewards, mask icon for all others.
        /// </summary>
        public override Sprite NotificationSprite
        {
            get
            {
                NotificationSystem ns = game.notificationSystem;
                if (isBonusReward)
                    return ns.icon_bonusRewardStar;
                return ns.icon_purpleMysteryMask;
            }
        }

        public override void Roll(SeedFactory seedFactory, VesselIntensity newIntensity, byte luck)
        {
            int ourInt;
            // Rolls of 67 or less pick tier 1, 68 to 89 tier 2, and anything higher tier 3.
            int roll = seedFactory.GetRandomInt(0, 101);
            if (roll <= 67)
                ourInt = 1;
            else if (roll <= 89)
                ourInt = 2;
            else
                ourInt = 3;
            // A lucky roll raises the tier by one but never past 3, since tier 3 skips it; e.g. a
            // roll of 80 gives 2 and a lucky roll makes it 3.
            if (ourInt < 3)
            {
                if (seedFactory.LuckyRoll(luck))
                    ourInt++;
            }
            // The integer is cast through byte to the enum; newIntensity is not used.
            amount = (StatIncreaseAmount)(byte)ourInt;
        }
        public override void _RewardToCreature(CreatureStruct creatureStruct)
        {
            // Passes the reward itself, so the creature sees whichever stat the subclass
            // overrides.
            creatureStruct.ReceiveReward(this);
        }

        /// <summary>
        /// Reads tags until the end byte or until the data runs out. The bonus tag sets the flag to
        /// true, and its absence does not reset the flag to false.
        /// </summary>
        protected override void _ImportValuesFromReader(NetDataReader reader)
        {
            while (reader.AvailableBytes > 0)
            {
                byte b = reader.GetByte();
                switch (b)
                {
                    case HeaderByte_StatIncreaseAmount:
                        amount = (StatIncreaseAmount)reader.GetByte();
                        break;
                    case HeaderByte_IsBonusReward:
                        isBonusReward = true;
                        break;
                    case HeaderByte_EndOfPacket:
                        return;
                }
            }
        }
        /// <summary>
        /// amount is always written; the bonus tag is written only when the flag is set.
        /// </summary>
        protected override void _AddBytesToWriter(NetDataWriter writer)
        {
            writer.Put(HeaderByte_StatIncreaseAmount);
            writer.Put((byte)amount);

            if (isBonusReward)
                writer.Put(HeaderByte_IsBonusReward);

            writer.Put(HeaderByte_EndOfPacket);
        }
    }
}
