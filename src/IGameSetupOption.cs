/*
 * Contract for a selectable setup option with name, subtitle, description and selection callback.
 */
using UnityEngine;

namespace Tallowmere2
{
	public interface IGameSetupOption
	{
		string Name { get; }
		void OnBecameSelectedOption(bool sendNetworkMessageToOthers);

		string Subtitle { get; }

		string SmallDescription { get; }
	}
}
