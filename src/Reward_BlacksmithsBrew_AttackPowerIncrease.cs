using LiteNetLib.Utils;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
	public class Reward_BlacksmithsBrew_AttackPowerIncrease : Reward
	{
		private const byte HeaderByte_Intensity				= 0x01;
		
		
		
		[Header("Assigned @ Runtime")] 
		public VesselIntensity intensity;

        public override RewardID RewardID { get { return RewardID.Potion_BlacksmithsBrew_AttackPowerIncrease; } }

        public override Sprite NotificationSprite			{ get { return game.notificationSystem.icon_greenAttackSword; } }

        public override Reward NewRewardFromPrefab() { return new Reward_BlacksmithsBrew_AttackPowerIncrease(); }

        public override void Roll(SeedFactory seedFactory, VesselIntensity newIntensity, byte luck)
        {
            intensity = newIntensity;
        }


        public override uint BaseDamage { get { return GetBaseDamage(intensity); } }
		public static uint GetBaseDamage(VesselIntensity intensity)
		{
			int level = (byte)intensity;
			if (level == 17) return 20;
			return (uint)(level + 2);
		}


		public override string RewardString					{ get { return New.StringBuilder("+").Add(GetString("Modifier_XAttackPower")).Replace("[amount]", BaseDamage).ToString(); } }
		
		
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
					case HeaderByte_Intensity:
						intensity = (VesselIntensity)reader.GetByte();
						break;
					case 255:
						isReadingData = false;
						break;
				}
			}
		}
		
		protected override void _AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(HeaderByte_Intensity);
			writer.Put((byte)intensity);
			
			writer.Put((byte)255);
		}
		
		
		
		
		
		
		
		
		


	}
}
