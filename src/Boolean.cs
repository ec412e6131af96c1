/*
 * Wraps one bool so it can be stored as a single value with NetDataReader and NetDataWriter. The
 * reading constructor reads exactly the one bool that AddBytesToWriter writes.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
	[System.Serializable]
	public class Boolean : TallowClass
	{

		public bool thisValue;

		public bool IsTrue
		{
			get { return thisValue; }
		}

		public Boolean(bool newValue)
		{
			thisValue = newValue;
		}

		#region NetDataReader

		public Boolean(NetDataReader reader)
		{
			thisValue = reader.GetBool();
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put(thisValue);
		}
		#endregion

	}
}
