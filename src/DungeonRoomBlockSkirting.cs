/*
 * Holds a reference to the room skin that this skirting piece belongs to.
 */
using Tallowmere2;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace Tallowmere2 {
	public class DungeonRoomBlockSkirting : TallowBehaviour {

		[Header("Skirting")]
		public DungeonRoomSkin parentSkin;
	} // end class
} // end namespace
