using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Reports "itch" in heartbeats in place of the platform id.
	/// </summary>
	public class Platform_GenericDesktop : Platform
	{
		[Header("Generic Desktop")]

		public CustomString											accountDisplayName;



		public override string ClientPlatformIDForHeartbeats { get { return "itch"; } }
		public override string AccountDisplayName { get { return accountDisplayName.theString; } }

		/// <summary>
		/// Nothing to sign in to: the start is finished at once.
		/// </summary>
		public override void StartStartingForStartup () { hasFinishedStartingForStartup = true; }
	}
}
