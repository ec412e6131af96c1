/*
 * A player blessing that gives the blessed creature a storm cloud. Init runs both when the
 * blessing is added to the alterant tracker and on every room reveal, so the cloud is requested
 * again for each new room. The rest of the class is ID, name, description and cutscene text.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
	public class Blessing_StormCloud : Blessing
	{
		public override BlessingID ID
		{
			get { return BlessingID.StormCloud; }
		}

		public override bool ShouldBeAddedToPlayerCreatures
		{
			get { return true; }
		}

		public override string Name
		{
			get { return GetString("Blessing_StormCloud_Name"); }
		}

		public override string Description
		{
			get { return GetString("Blessing_StormCloud_Description"); }
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PreReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_StormCloud_PreReceive1"));
				return _strings;
			}
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PostReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_StormCloud_PostReceive1"));
				return _strings;
			}
		}

		protected override void _OnAddedToAlterantTracker(Creature blessedPlayerCreature)
		{
			Init(blessedPlayerCreature);
		}

		/// <summary>
		/// Each reveal makes the same instantiation call, and StormCloudBehaviour decides what a
		/// repeated call does.
		/// </summary>
		public override void OnRoomIsBeingRevealed(Creature blessedPlayerCreature)
		{
			Init(blessedPlayerCreature);
		}

		void Init(Creature blessedPlayerCreature)
		{
			StormCloudBehaviour.InstantiateStormCloudBehaviour(blessedPlayerCreature);
		}
	}
}
