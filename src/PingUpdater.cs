/*
 * Tracks pending pings for registered IPingable objects and notifies each one once its ping
 * finishes. BeginUpdatingPing starts a Ping and enables the behaviour. Update polls every frame,
 * calls OnPingUpdated on the finished ones, drops them, and turns the behaviour off when none
 * remain.
 */
using System;
using System.Collections.Generic;
using LiteNetLib;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	public class PingUpdater: TallowBehaviour
	{
		[SerializeField] private List<IPingable> pingables = new List<IPingable>();
		[SerializeField] private List<IPingable> pingablesToRemove = new List<IPingable>();
		
		public void BeginUpdatingPing(IPingable newPingable)
		{
			string address;
			if (newPingable.Address == "::1")
			{
				// NOTE: On iOS the "::1" address doesn't work for some reason
				address = "127.0.0.1";
			}
			else
			{
				address = newPingable.Address;
			}
			newPingable.Ping = new Ping(address);
			pingables.Add(newPingable);
			this.EnableBehaviourIfNeeded();
		}

		private void Update()
		{
			// Update ping texts
			foreach (IPingable pingable in pingables)
			{
				if (pingable == null)
				{
					pingablesToRemove.Add(pingable);
					continue;
				}
				if (pingable.Ping.isDone == false) { continue; }
				pingable.OnPingUpdated();
				pingablesToRemove.Add(pingable);
			}

			// Removals wait until this loop because removing from pingables while the foreach
			// above iterates it would throw.
			while (pingablesToRemove.Count > 0)
			{
				int index = pingablesToRemove.Count - 1;
				IPingable pingable = pingablesToRemove[index];
				pingables.Remove(pingable);
				pingablesToRemove.RemoveAt(index);
			}
			
			// Disable Behaviour if needed
			if (pingables.Count <= 0)
			{
				enabled = false;
			}
		}
	}
}
