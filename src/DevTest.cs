/*
 * An empty MonoBehaviour with no members.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevTest : MonoBehaviour
	{
	}
}
