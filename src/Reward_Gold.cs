using LiteNetLib.Utils;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
	public class Reward_Gold : Reward
	{
		private const byte HeaderByte_StatIncreaseAmount	= 0x01;
		
		private const uint GoldToAward = 100;
		

		[Header("Assigned @ Runtime")]
		public		StatIncreaseAmount			amount;

        public override RewardID RewardID { get { return RewardID.DEPRECATED_DemonStatueBasic_Gold; } }

        public override Reward NewRewardFromPrefab() { return new Reward_Gold(); }

        public override void Roll(SeedFactory seedFactory, VesselIntensity newIntensity, byte luck)
        {
            int n = seedFactory.GetRandomInt(1, 4);
            amount = (StatIncreaseAmount)n;

        }
        public override RewardProfile RewardProfile { get { return db2.rewardProfile_wealth; } }


        public override string Name { get { return GetString("Reward_Wealth"); } }

		
		public override string RewardString					{ get { return New.StringBuilder("+").Add(GetString("Reward_XGold")).Replace("[x]", NumberFormatter.FormatNumber(GoldToAward)).ToString(); } }

        public override void _RewardToCreature(CreatureStruct creatureStruct)
        {
            creatureStruct.IncreaseGold(GoldToAward);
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
