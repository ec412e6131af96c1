/*
 * Declares a TallowBehaviour subclass with no members.
 */
using UnityEngine;
using System.Net.Sockets;

namespace Tallowmere2
{
	public class RelayServerRuntimeConfigParser : TallowBehaviour
	{
	}
}
