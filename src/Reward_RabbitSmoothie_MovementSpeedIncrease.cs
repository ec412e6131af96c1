using LiteNetLib.Utils;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
	public class Reward_RabbitSmoothie_MovementSpeedIncrease : Reward
	{
		private const byte HeaderByte_Intensity				= 0x01;
		
		
		
		[Header("Assigned @ Runtime")] 
		public VesselIntensity intensity;

        public override RewardID RewardID { get { return RewardID.Potion_RabbitSmoothie_MovementSpeedIncrease; } }

        public override Sprite NotificationSprite			{ get { return game.notificationSystem.icon_redHeart; } }

        public override Reward NewRewardFromPrefab() { return new Reward_RabbitSmoothie_MovementSpeedIncrease(); }

        public override void Roll(SeedFactory seedFactory, VesselIntensity newIntensity, byte luck)
        {
            intensity = newIntensity;
        }


        public override sbyte MovementSpeedAdjustment { get { return GetSpeedAdjustment(intensity); } }
		public static sbyte GetSpeedAdjustment(VesselIntensity intensity)
		{
			switch ((byte)intensity)
			{
				case  1: return 1;
				case  2: return 1;
				case  3: return 2;
				case  4: return 2;
				case  5: return 2;
				case  6: return 2;
				case  7: return 3;
				case  8: return 3;
				case  9: return 3;
				case 10: return 3;
				case 11: return 4;
				case 12: return 4;
				case 13: return 4;
				case 14: return 4;
				case 15: return 5;
				case 16: return 5;
				case 17: return 5;
			}
			return 0;
		}


        public override string RewardString { get { return New.StringBuilder("+").Add(GetString("Modifier_MovementSpeed")).Replace("[amount]", New.StringBuilder((int)MovementSpeedAdjustment).Add("%")).ToString(); } }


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
