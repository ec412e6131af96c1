/*
 * Byte setup modes: Null, singleplayer, couch coop or network coop.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum GameSetupMode : byte
	{
		Null,
		Singleplayer,
		CouchCoop,
		NetworkCoop,
	}
}
