/*
 * Declares a NetworkServer subclass that adds no members.
 */
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Tallowmere2
{
	public class PersonalServer: NetworkServer
	{
	}
}
