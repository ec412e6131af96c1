using System;
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// One input action's main and alternate key combos, plus the defaults captured at
	/// construction for reset. A missing combo means the slot is unassigned.
	/// </summary>
	[Serializable]
	public class KeyCodeBinding : TallowClass
	{
		private const byte HeaderByte_MainKeyCodeCombo = 0x02;
		private const byte HeaderByte_AltKeyCodeCombo = 0x03;
		/// <summary>
		/// Marks the end of one binding's record, letting a reader stop without knowing the record
		/// length.
		/// </summary>
		private const byte HeaderByte_Stop_This = 0x63;

		public InputActionID inputActionID;
		public KeyCodeCombo mainKeyCodeCombo;
		public KeyCodeCombo altKeyCodeCombo;
		[NonSerialized] public KeyboardProfile keyboardProfile;

		/// <summary>
		/// Holds the combos this binding was built with; ResetToDefaults restores them.
		/// </summary>
		[NonSerialized] private KeyCodeBinding defaultKeyCodeBinding;

		public KeyCodeBinding(InputActionID newInputActionID, KeyCodeCombo newMainKeyCodeCombo, KeyCodeCombo newAltKeyCodeCombo)
		{
			inputActionID = newInputActionID;
			mainKeyCodeCombo = newMainKeyCodeCombo;
			altKeyCodeCombo = newAltKeyCodeCombo;

			// Combos are never changed in place, so sharing them with the defaults is safe. The
			// defaults are their own defaults.
			defaultKeyCodeBinding = (KeyCodeBinding)MemberwiseClone();
			defaultKeyCodeBinding.defaultKeyCodeBinding = defaultKeyCodeBinding;
		}

		public KeyCodeBinding DefaultKeyCodeBinding
		{
			get { return defaultKeyCodeBinding; }
		}

		public void ResetToDefaults()
		{
			KeyCodeBinding defaults = DefaultKeyCodeBinding;
			mainKeyCodeCombo = defaults.mainKeyCodeCombo;
			altKeyCodeCombo = defaults.altKeyCodeCombo;
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			// The action ID goes first with no header. KeyboardProfile reads it to pick the
			// binding, then hands over the rest of the record.
			writer.Put((byte)inputActionID);

			writer.Put(HeaderByte_MainKeyCodeCombo);
			KeyCodeCombo.AddBytesToWriter(writer, mainKeyCodeCombo);

			writer.Put(HeaderByte_AltKeyCodeCombo);
			KeyCodeCombo.AddBytesToWriter(writer, altKeyCodeCombo);

			writer.Put(HeaderByte_Stop_This);
		}

		public void ImportDataFromReader(NetDataReader reader)
		{
			while (reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();
				switch (headerByte)
				{
					case HeaderByte_MainKeyCodeCombo:
						mainKeyCodeCombo = KeyCodeCombo.NewFromReader(reader); break;

					case HeaderByte_AltKeyCodeCombo:
						altKeyCodeCombo = KeyCodeCombo.NewFromReader(reader); break;

					case HeaderByte_Stop_This:
						return;
				}
			}
		}

		/// <summary>
		/// Reads and discards one binding record for an action ID this profile no longer has,
		/// keeping the reader aligned for the records after it.
		/// </summary>
		public static void ImportDataFromReader_ForDeprecatedInputActionID(NetDataReader reader)
		{
			while (reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();
				switch (headerByte)
				{
					case HeaderByte_MainKeyCodeCombo:
					case HeaderByte_AltKeyCodeCombo:
						KeyCodeCombo.NewFromReader(reader); break;

					case HeaderByte_Stop_This:
						return;
				}
			}
		}

		public string ActionName
		{
			get { return db.playerPrefab.GetInputAction(inputActionID).Name; }
		}

		public string ActionDescription
		{
			get { return db.playerPrefab.GetInputAction(inputActionID).Description; }
		}
	}
}
