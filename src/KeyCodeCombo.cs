using System;
using System.Text;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// One or more keys pressed together, such as a single key or a modifier and a key. A combo is
	/// not changed after it is built: a new binding gets a new combo.
	/// </summary>
	[Serializable]
	public class KeyCodeCombo : TallowClass
	{
		/// <summary>
		/// The count goes on the wire as a byte and 255 is kept for a missing combo, so a combo
		/// holds at most 254 keys.
		/// </summary>
		public const byte NullComboMarker = 255;

		public KeyCode[] keyCodes;

		public KeyCodeCombo(params KeyCode[] newKeyCodes)
		{
			keyCodes = newKeyCodes ?? new KeyCode[0];
		}

		/// <summary>
		/// Reads the key count, then each key as a ushort, as AddBytesToWriter writes them.
		/// </summary>
		public KeyCodeCombo(NetDataReader reader)
		{
			int count = reader.GetByte();
			keyCodes = new KeyCode[count];
			for (int i = 0; i < count; i++)
			{
				keyCodes[i] = (KeyCode)reader.GetUShort();
			}
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			writer.Put((byte)keyCodes.Length);
			foreach (KeyCode keyCode in keyCodes)
			{
				writer.Put((ushort)keyCode);
			}
		}

		/// <summary>
		/// True on the frame the combo is completed: every key is held and at least one of them
		/// went down this frame. An empty combo is never down.
		/// </summary>
		public bool IsDown
		{
			get
			{
				if (keyCodes.Length == 0)
				{
					return false;
				}

				bool anyWentDown = false;
				foreach (KeyCode keyCode in keyCodes)
				{
					if (!keyCode.IsHeld())
					{
						return false;
					}
					if (keyCode.IsDown())
					{
						anyWentDown = true;
					}
				}
				return anyWentDown;
			}
		}

		/// <summary>
		/// True while every key of the combo is held. An empty combo is never held.
		/// </summary>
		public bool IsHeld
		{
			get
			{
				if (keyCodes.Length == 0)
				{
					return false;
				}

				foreach (KeyCode keyCode in keyCodes)
				{
					if (!keyCode.IsHeld())
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// The keys' localised names joined with "+", e.g. "Left Shift+T"; an empty combo gives an
		/// empty string. Without wrapping, spaces become non-breaking so the name stays on one line.
		/// </summary>
		public string GetLocalisedName(bool doWrapping)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < keyCodes.Length; i++)
			{
				if (i > 0)
				{
					sb.Append('+');
				}
				sb.Append(keyCodes[i].GetLocalisedName(false));
			}

			if (!doWrapping)
			{
				sb.Replace(' ', '\u00A0');
			}
			return sb.ToString();
		}

		/// <summary>
		/// Writes a combo that may be missing: a missing one is the single NullComboMarker byte.
		/// </summary>
		public static void AddBytesToWriter(NetDataWriter writer, KeyCodeCombo combo)
		{
			if (combo == null)
			{
				writer.Put(NullComboMarker);
			}
			else
			{
				combo.AddBytesToWriter(writer);
			}
		}

		/// <summary>
		/// Reads what the static AddBytesToWriter wrote, giving null for a missing combo.
		/// </summary>
		public static KeyCodeCombo NewFromReader(NetDataReader reader)
		{
			if (reader.PeekByte() == NullComboMarker)
			{
				reader.GetByte();
				return null;
			}
			return new KeyCodeCombo(reader);
		}
	}
}
