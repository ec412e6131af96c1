using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Unity's clock, reached through the time property of TallowBehaviour and TallowClass. One
	/// shared instance, Global, exists from the start.
	/// </summary>
	public class TimeGetter
	{
		public static TimeGetter Global { get; } = new TimeGetter();

		/// <summary>Seconds since the start, scaled by Time.timeScale.</summary>
		public float time { get { return Time.time; } }
		public float deltaTime { get { return Time.deltaTime; } }
		/// <summary>Seconds since the start, whatever the time scale.</summary>
		public float unscaledTime { get { return Time.unscaledTime; } }
		public float unscaledDeltaTime { get { return Time.unscaledDeltaTime; } }
		public float fixedDeltaTime { get { return Time.fixedDeltaTime; } }
	}
}
