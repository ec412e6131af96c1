/*
 * Declares a subclass of TallowBehaviour that adds no members of its own.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Tallowmere2
{
	public class NetworkedTallowBehaviour : TallowBehaviour
	{
	}
}
