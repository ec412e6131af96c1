using LiteNetLib.Utils;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;
using System.Text;

namespace Tallowmere2
{
	public class Reward_GenieMist_LuckIncrease : Reward
	{
		private const byte HeaderByte_Intensity				= 0x01;
		
		
		
		[Header("Assigned @ Runtime")] 
		public VesselIntensity intensity;

        public override RewardID RewardID { get { return RewardID.Potion_GenieMist_LuckIncrease; } }

        public override Sprite NotificationSprite			{ get { return game.notificationSystem.icon_greenAttackSword; } }

        public override Reward NewRewardFromPrefab() { return new Reward_GenieMist_LuckIncrease(); }

        public override void Roll(SeedFactory seedFactory, VesselIntensity newIntensity, byte luck)
        {
            intensity = newIntensity;
        }


        public override byte Luck { get { return GetLuckIncrease(intensity); } }
		public static byte GetLuckIncrease(VesselIntensity intensity)
		{
			switch ((byte)intensity)
			{
				case  1: return  1;
				case  2: return  2;
				case  3: return  3;
				case  4: return  3;
				case  5: return  4;
				case  6: return  4;
				case  7: return  5;
				case  8: return  5;
				case  9: return  6;
				case 10: return  6;
				case 11: return  7;
				case 12: return  7;
				case 13: return  8;
				case 14: return  8;
				case 15: return  9;
				case 16: return  9;
				case 17: return 10;
			}
			return 0;
		}


		public override string RewardString					{ get { return New.StringBuilder("+").Add(GetString("Modifier_Luck")).Replace("[amount]", New.StringBuilder((ushort)Luck).Add("%")).ToString(); } }
		
		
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
