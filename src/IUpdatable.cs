/*
 * Contract for per-update work that reports through IsDone when finished.
 */
using UnityEngine;

namespace Tallowmere2
{
	public interface IUpdatable
	{
		void OnUpdate();

		bool IsDone { get; }
	}
}
