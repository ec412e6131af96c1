/*
 * A MonoBehaviour whose Update does nothing.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class Dev_InputTest : MonoBehaviour
	{
		private void Update()
		{
		}
	}
}
