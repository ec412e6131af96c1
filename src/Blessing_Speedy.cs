/*
 * A player blessing that adjusts movement speed by 10 and shows that figure in its texts. The
 * description and the post-receive cutscene line replace "[x]" with MovementSpeedAdjustment, cast
 * to int before the replacement.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

namespace Tallowmere2
{
	public class Blessing_Speedy : Blessing
	{
		public override BlessingID ID
		{
			get { return BlessingID.Speedy; }
		}

		/// <summary>
		/// This is a signed byte, so the adjustment may be negative but must stay within -128 to
		/// 127.
		/// </summary>
		public override sbyte MovementSpeedAdjustment
		{
			get { return 10; }
		}

		public override string Name
		{
			get { return GetString("Blessing_Speedy_Name"); }
		}

		public override bool ShouldBeAddedToPlayerCreatures
		{
			get { return true; }
		}

		public override string Description
		{
			get { return New.StringBuilder(GetString("Blessing_Speedy_Description")).Replace("[x]", (int)MovementSpeedAdjustment).ToString(); }
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PreReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				_strings.Add(GetString("Blessing_Speedy_PreReceive1"));
				return _strings;
			}
		}

		public override List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PostReceive
		{
			get
			{
				List<string> _strings = new List<string>();
				StringBuilder _sb = New.StringBuilder(GetString("Blessing_Speedy_PostReceive1")).Replace("[x]", (int)MovementSpeedAdjustment);
				_strings.Add(_sb.ToString());
				return _strings;
			}
		}
	}
}
