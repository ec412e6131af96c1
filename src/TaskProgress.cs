using LiteNetLib.Utils;

namespace Tallowmere2
{
	/// <summary>
	/// The player's progress on one task, stored in the account file. Fields are tagged so the
	/// record can grow; the Stop byte ends it.
	/// </summary>
	[System.Serializable]
	public class TaskProgress : TallowClass
	{
		private const byte HeaderByte_TaskID = 1;
		private const byte HeaderByte_CurrentValue = 2;
		private const byte HeaderByte_UnixTimestampDateCompleted = 3;

		public TaskID taskID;
		public int currentValue;
		/// <summary>
		/// 0 while the task is not completed.
		/// </summary>
		public int unixTimestamp_dateCompleted;

		public TaskProgress(TaskID newTaskID)
		{
			taskID = newTaskID;
		}

		public TaskProgress(NetDataReader reader)
		{
			while (reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();
				switch (headerByte)
				{
					case HeaderByte_TaskID:
						taskID = (TaskID)reader.GetUShort();
						break;
					case HeaderByte_CurrentValue:
						currentValue = reader.GetInt();
						break;
					case HeaderByte_UnixTimestampDateCompleted:
						unixTimestamp_dateCompleted = reader.GetInt();
						break;
					case HeaderByte_Stop:
						return;
				}
			}
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(HeaderByte_TaskID);
			writer.Put((ushort)taskID);

			writer.Put(HeaderByte_CurrentValue);
			writer.Put(currentValue);

			if (unixTimestamp_dateCompleted != 0)
			{
				writer.Put(HeaderByte_UnixTimestampDateCompleted);
				writer.Put(unixTimestamp_dateCompleted);
			}

			writer.Put(HeaderByte_Stop);
		}

		/// <summary>
		/// Adds one step unless the task is already at its maximum. Reaching the maximum stamps the
		/// completion date and tells the task it was completed. Returns whether the value rose.
		/// </summary>
		public bool IncreaseValueIfNeeded(Task task)
		{
			if (currentValue >= task.maxValue)
			{
				return false;
			}

			currentValue++;
			if (currentValue >= task.maxValue)
			{
				unixTimestamp_dateCompleted = App.GetUnixTimestamp();
				task.OnTaskCompleted();
			}
			return true;
		}

		/// <summary>
		/// A higher value is reached through the task's own single step, so completion, saving and
		/// submitting happen as for normal progress. A lower value is stored as is and clears the
		/// completion date; a value of zero is saved and submitted at once.
		/// </summary>
		public void SetCurrentValue(int newValue, Task task)
		{
			if (newValue > task.maxValue)
			{
				newValue = task.maxValue;
			}

			if (newValue > currentValue)
			{
				currentValue = newValue - 1;
				task.__IncreaseProgressViaSetCurrentValue();
				return;
			}

			currentValue = newValue < 0 ? 0 : newValue;
			if (currentValue < task.maxValue)
			{
				unixTimestamp_dateCompleted = 0;
			}
			if (currentValue == 0)
			{
				task.OnTaskValueBecameZero();
			}
		}
	}
}
