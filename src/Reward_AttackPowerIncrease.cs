using LiteNetLib.Utils;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
	public class Reward_AttackPowerIncrease : Reward
	{
		private const byte HeaderByte_StatIncreaseAmount	= 0x01;
		

		[Header("Assigned @ Runtime")]
		public		StatIncreaseAmount			amount;

        public override RewardID RewardID { get { return RewardID.DemonStatueBasic_AttackPowerIncrease; } }

        public override bool IsDemonStatueReward { get { return true; } }

		public override Sprite NotificationSprite			{ get { return game.notificationSystem.icon_greenAttackSword; } }

        public override Reward NewRewardFromPrefab() { return new Reward_AttackPowerIncrease(); }

        public override void Roll(SeedFactory seedFactory, VesselIntensity newIntensity, byte luck)
        {
            int n = seedFactory.GetRandomInt(1, 4);
            if (n < 3 && seedFactory.LuckyRoll(luck)) n += 1;
            amount = (StatIncreaseAmount)n;

        }

        public override RewardProfile RewardProfile { get { return db2.rewardProfile_attackPower; } }


        public override string Name { get { return GetString("Reward_Strength"); } }


        public override uint BaseDamage { get { return amount.AsAttackPowerIncreaseAmountForPlayer(); } }


		public override string RewardString					{ get { return New.StringBuilder("+").Add(GetString("Modifier_XAttackPower")).Replace("[amount]", amount.AsAttackPowerIncreaseAmountForPlayer()).ToString(); } }

        public override void _RewardToCreature(CreatureStruct creatureStruct)
        {
            creatureStruct.ReceiveReward(this);
        }

        protected override void _ImportValuesFromReader(NetDataReader reader)
		{
			bool isReadingData = true;
			while (reader.AvailableBytes > 0 && isReadingData)
			{
				byte headerByte = reader.GetByte();
				switch (headerByte)
				{
					case HeaderByte_StatIncreaseAmount:
						amount = (StatIncreaseAmount)reader.GetByte();
						break;
					case 255:
						isReadingData = false;
						break;
				}
			}
		}
		
		protected override void _AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(HeaderByte_StatIncreaseAmount);
			writer.Put((byte)amount);
			
			writer.Put((byte)255);
		}
		
		
		
		
		
		
		
		
		


	}
}
