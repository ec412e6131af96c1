/*
 * Records how one enemy levels up: either a creature prefab or a trap object is set, and the other
 * stays Null. Both get a rolled health increase and a rolled attack-power increase. The struct is
 * stored as tagged fields ending with Constant.NetDataReader_End.
 */
using UnityEngine;
using LiteNetLib;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	[System.Serializable]
	public struct EnemyLevelUpResult
	{
		private const byte HeaderByte_All = 1;
		private const byte HeaderByte_TrapObjectID = 2;

		public CreaturePrefabID creaturePrefabID;
		public DungeonRoomObjectID trapObjectID;
		public StatIncreaseAmount healthIncrease;
		public StatIncreaseAmount attackPowerIncrease;

		/// <summary>
		/// Health is rolled before attack power. Both rolls draw from the same seedFactory, so
		/// swapping the two lines would swap which value each stat gets.
		/// </summary>
		public EnemyLevelUpResult(CreaturePrefabID newCreaturePrefabID, SeedFactory seedFactory)
		{
			this.creaturePrefabID = newCreaturePrefabID;
			this.trapObjectID = DungeonRoomObjectID.Null;
			this.healthIncrease = RollIncreaseAmount(seedFactory);
			this.attackPowerIncrease = RollIncreaseAmount(seedFactory);
		}

		public EnemyLevelUpResult(DungeonRoomObjectID newTrapObjectID, SeedFactory seedFactory)
		{
			this.creaturePrefabID = CreaturePrefabID.Null;
			this.trapObjectID = newTrapObjectID;
			this.healthIncrease = RollIncreaseAmount(seedFactory);
			this.attackPowerIncrease = RollIncreaseAmount(seedFactory);
		}

		#region NetDataReader

		/// <summary>
		/// Starts every field at Null, so a stream with no tag for a field leaves it Null.
		/// </summary>
		public EnemyLevelUpResult(NetDataReader reader)
		{
			this.creaturePrefabID = CreaturePrefabID.Null;
			this.trapObjectID = DungeonRoomObjectID.Null;
			this.healthIncrease = StatIncreaseAmount.Null;
			this.attackPowerIncrease = StatIncreaseAmount.Null;

			while (reader.AvailableBytes > 0)
			{
				byte flagByte = reader.GetByte();

				switch (flagByte)
				{
					case HeaderByte_All:
						this.creaturePrefabID = (CreaturePrefabID)reader.GetUShort();
						this.healthIncrease = (StatIncreaseAmount)reader.GetByte();
						this.attackPowerIncrease = (StatIncreaseAmount)reader.GetByte();
						break;
					case HeaderByte_TrapObjectID:
						this.trapObjectID = (DungeonRoomObjectID)reader.GetUShort();
						break;
					case Constant.NetDataReader_End:
						return;
				}
			}

		}

		/// <summary>
		/// The All block is always written, even for a trap result, where the creature ID is Null.
		/// The trap ID is written only when it is set.
		/// </summary>
		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(HeaderByte_All);
			writer.Put((ushort)this.creaturePrefabID);
			writer.Put((byte)this.healthIncrease);
			writer.Put((byte)this.attackPowerIncrease);

			if (this.trapObjectID != DungeonRoomObjectID.Null)
			{
				writer.Put(HeaderByte_TrapObjectID);
				writer.Put((ushort)this.trapObjectID);
			}

			writer.Put(Constant.NetDataReader_End);
		}
		#endregion

		/// <summary>
		/// The rolled integer becomes a byte and then a StatIncreaseAmount, so the roll's value is
		/// used directly as the enum's value.
		/// </summary>
		private static StatIncreaseAmount RollIncreaseAmount(SeedFactory seedFactory)
        {
			return (StatIncreaseAmount)(byte)seedFactory.GetRandomInt(1, 4);
        }

	}
}
