/*
 * Holds a model ID string and a Text reference, with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {
	public class Dev_ForceAndroidDeviceModel : TallowBehaviour {
		
		[Header("Dev_ForceAndroidDeviceModel")]
		public string modelID;
		public Text pinkText;
	}
}
