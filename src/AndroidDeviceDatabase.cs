/*
 * Defines an empty class that has only a parameterless constructor and no state.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class AndroidDeviceDatabase {
		
		public AndroidDeviceDatabase() {
		}
	}
}
