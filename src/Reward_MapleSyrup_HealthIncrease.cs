using LiteNetLib.Utils;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
	public class Reward_MapleSyrup_HealthIncrease : Reward
	{
		private const byte HeaderByte_Intensity				= 0x01;
		
		
		
		[Header("Assigned @ Runtime")] 
		public VesselIntensity intensity;

        public override RewardID RewardID { get { return RewardID.Potion_MapleSyrup_HealthIncrease; } }

        public override Sprite NotificationSprite			{ get { return game.notificationSystem.icon_redHeart; } }

        public override Reward NewRewardFromPrefab() { return new Reward_MapleSyrup_HealthIncrease(); }

        public override void Roll(SeedFactory seedFactory, VesselIntensity newIntensity, byte luck)
        {
            intensity = newIntensity;
        }


        public override uint MaxHealthIncrease { get { return GetHealthIncrease(intensity); } }
		public static uint GetHealthIncrease(VesselIntensity intensity)
		{
			switch ((byte)intensity)
			{
				case  1: return  5;
				case  2: return 10;
				case  3: return 12;
				case  4: return 15;
				case  5: return 16;
				case  6: return 18;
				case  7: return 20;
				case  8: return 22;
				case  9: return 25;
				case 10: return 26;
				case 11: return 28;
				case 12: return 30;
				case 13: return 32;
				case 14: return 35;
				case 15: return 36;
				case 16: return 38;
				case 17: return 40;
			}
			return 0;
		}


		public override string RewardString					{ get { return New.StringBuilder("+").Add(GetString("Modifier_XMaxHealth")).Replace("[amount]", MaxHealthIncrease).ToString(); } }
		
		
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
