/*
 * Holds an ordered list of action records and serialises them as a count header, each record's own
 * tagged bytes, then an end byte.
 */
using System;
using System.Collections.Generic;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	[Serializable]
	public class InputActionRecording : TallowClass
	{
		public List<InputActionRecord> records = new List<InputActionRecord>();

		const byte HeaderByte_TotalRecords = 1;
		const byte HeaderByte_End = 255;

		public InputActionRecording ()
		{}

		public InputActionRecording (NetDataReader reader)
		{
			// An empty reader yields an empty list; unknown header bytes are skipped one at a
			// time.
			while (reader.AvailableBytes > 0)
			{
				var headerByte = reader.GetByte();
				switch (headerByte)
				{
					case HeaderByte_TotalRecords:
						var totalRecords = reader.GetUInt();
						// Each InputActionRecord reads from the shared reader up to its own end
						// byte, so records come back in write order.
						for (var i = 0u; i < totalRecords; i++)
						{
							var record = new InputActionRecord(reader);
							records.Add(record);
						}
						break;
					case HeaderByte_End:
						return;
				} //switch
			} //while
		}

		public void AddBytesToWriter (NetDataWriter writer)
		{
			writer.Put(HeaderByte_TotalRecords);
			writer.Put((uint)records.Count);
			foreach (var record in records)
			{
				record.AddBytesToWriter(writer);
			}

			writer.Put(HeaderByte_End);
		}
	} // class InputActionRecording : TallowClass
} // namespace Tallowmere2
