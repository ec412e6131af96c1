/*
 * A player blessing whose gameplay effect is a ShockOnHitChance of 25. Everything else supplies
 * its ID, localised name, description and single-sentence pre- and post-receive cutscene lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
	public class Blessing_StaticCharge : Blessing
	{
		public override BlessingID ID
		{
			get { return BlessingID.StaticCharge; }
		}

		/// <summary>
		/// Unlike Speedy and LovelyHairball, the description does not embed this value, so changing
		/// it leaves the shown text unchanged.
		/// </summary>
		public override byte ShockOnHitChance
		{
			get { return 25; }
		}

		public override string Name
		{
			get { return GetString("Blessing_StaticCharge_Name"); }
		}

		public override bool ShouldBeAddedToPlayerCreatures
		{
			get { return true; }
		}

		public override string Description
		{
			get { return GetString("Blessing_StaticCharge_Description"); }
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PreReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_StaticCharge_PreReceive1"));
				return _strings;
			}
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PostReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_StaticCharge_PostReceive1"));
				return _strings;
			}
		}
	}
}
