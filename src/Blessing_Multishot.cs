/*
 * A player blessing whose only gameplay effect is a MultishotChance of 100. The rest of the class
 * supplies its ID, localised name, description and cutscene lines.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
	public class Blessing_Multishot : Blessing
	{
		public override BlessingID ID
		{
			get { return BlessingID.Multishot; }
		}

		public override bool ShouldBeAddedToPlayerCreatures
		{
			get { return true; }
		}

		public override string Name
		{
			get { return GetString("Blessing_Multishot_Name"); }
		}

		public override string Description
		{
			get { return GetString("Blessing_Multishot_Description"); }
		}

		/// <summary>
		/// Each cutscene list holds one localised sentence and is built fresh on every read.
		/// </summary>
		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PreReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_Multishot_PreReceive1"));
				return _strings;
			}
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PostReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_Multishot_PostReceive1"));
				return _strings;
			}
		}

		/// <summary>
		/// The chance is a byte, so it can only hold values from 0 to 255.
		/// </summary>
		public override byte MultishotChance
		{
			get { return 100; }
		}
	}
}
