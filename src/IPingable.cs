/*
 * Contract for pingable targets: an address, a settable Ping and update callback.
 */
using UnityEngine;

namespace Tallowmere2
{
	public interface IPingable
	{
		Ping Ping { get; set; }
		void OnPingUpdated();

		string Address { get; }
	}
}
