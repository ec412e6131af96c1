/*
 * Declares an empty class with no fields, members or behaviour.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class AndroidDeviceDatabaseGenerator {
	}
}
