/*
 * Contract describing a server entry: name, description, address, ushort port, version and
 * connection key, an existing game NetID, and a host-start callback.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	public interface IServerStruct
	{
		string ServerName { get; }
		string Description { get; }
		string Address { get; }
		ushort Port { get; }
		string Version { get; }
		string ConnectionKey { get; }

		void OnBeganInitialisingAsHost();
		NetID ExistingGameNetID { get; }
	}
}
