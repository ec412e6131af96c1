/*
 * Holds a BlessingID on an object, set in the inspector.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class FakeBlessingIcon : TallowBehaviour
	{
		[Header("Fake Blessing Icon")]
		public BlessingID blessingID;
	}
}
