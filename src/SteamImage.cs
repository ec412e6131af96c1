using Steamworks;
using UnityEngine;

namespace Tallowmere2
{
	public class SteamImage : TallowBehaviour
    {
		/// <summary>
		/// Compensates for Steam image data arriving upside down, flipping this object in place.
		/// </summary>
		void Awake()
		{
			// For some reason, Steam textures are vertically flipped.
			// We fix it here by rotating on the Z and Y axes.
			transform.localEulerAngles = new Vector3(0f, 180f, 180f);
		}
	}
}
