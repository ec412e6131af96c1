/*
 * Declares an empty component with no fields or methods.
 */
using UnityEngine;


namespace Tallowmere2
{
	public class CreatureGetter : MonoBehaviour {
	}
}
