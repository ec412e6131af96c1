/*
 * A player blessing that raises maximum health by 20 and asks for the party to be healed when it
 * is received. The description and the post-receive cutscene line both fill "[x]" from
 * MaxHealthIncrease, so changing that one value also changes the number the player sees.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
	public class Blessing_LovelyHairball : Blessing
	{
		public override BlessingID ID
		{
			get { return BlessingID.LovelyHairball; }
		}

		public override string Name
		{
			get { return GetString("Blessing_LovelyHairball_Name"); }
		}

		public override bool ShouldBeAddedToPlayerCreatures
		{
			get { return true; }
		}

		public override uint MaxHealthIncrease
		{
			get { return 20; }
		}

		public override bool HealPartyOnReceivedBlessing
		{
			get { return true; }
		}

		public override string Description
		{
			// Every "[x]" in the localised text is replaced with the current MaxHealthIncrease,
			// which is 20.
			get { return New.StringBuilder(GetString("Blessing_LovelyHairball_Description")).Replace("[x]", MaxHealthIncrease).ToString(); }
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PreReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_LovelyHairball_PreReceive1"));
				return _strings;
			}
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PostReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				StringBuilder _sb = New.StringBuilder(GetString("Blessing_LovelyHairball_PostReceive1")).Replace("[x]", MaxHealthIncrease);
				_strings.Add(_sb.ToString());
				return _strings;
			}
		}
	}
}
