/*
 * An empty TallowBehaviour with no members.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class Dev_LerpTest : TallowBehaviour
	{
	}
}
