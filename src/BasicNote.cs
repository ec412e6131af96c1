/*
 * Holds a note set up in the inspector. Its id decides which description text it shows and which
 * version text, if any, it shows right-aligned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class BasicNote : TallowBehaviour
	{
		[Header("Basic Note")]
		public BasicNoteID id;
		public string title;
		[SerializeField] private TextAsset textAsset;
		[SerializeField] [TextArea(1,20)] private string description;
		public Sprite spriteAfterDescription;

		/// <summary>
		/// A Generic note with a TextAsset assigned returns that asset's text; without one it falls
		/// through to the inspector description, as do IDs with no case. Unity and InControl return
		/// localised strings.
		/// </summary>
		public string Description {
			get
			{
				switch (id)
				{
					case BasicNoteID.Generic:
						if (textAsset)
						{
							return (textAsset.ToString());
						}
						break;
					case BasicNoteID.Unity:
						return GetString("About_Unity_Description");
					case BasicNoteID.InControl:
						return GetString("About_InControl_Description");
				}

				return description;
			}
		}

		/// <summary>
		/// Some IDs return a fixed version string. IDs with no case return null.
		/// </summary>
		public string RightAlignedVersionNumber
		{
			get
			{
				switch (id)
				{
					case BasicNoteID.Unity:
						return App.UnityVersion;
					case BasicNoteID.InControl:
						return App.InControlVersion;
					case BasicNoteID.LiteNetLib:
						return "0.7.7.2";
					case BasicNoteID.DiscordRPC:
						return "3.3.0";
					default:
						return null;
				}
			}
		}

	}
}
