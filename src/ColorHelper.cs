/*
 * Builds a Color from four floats read in red, green, blue, alpha order.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	public class ColorHelper
	{
		public static Color NewColorFromReader(NetDataReader reader)
        {
			return (new Color(reader.GetFloat(), reader.GetFloat(), reader.GetFloat(), reader.GetFloat()));
        }
    }
}
