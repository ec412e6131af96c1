/*
 * Holds one input action's main and alternate controller buttons, remembers the buttons it was
 * built with so they can be restored, and writes or reads the pair as a small tagged byte record
 * that ControllerProfile strings together. Reading stops at the stop byte, so several records can
 * sit back to back in one stream.
 */
using System;
using UnityEngine;
using LiteNetLib.Utils;

namespace Tallowmere2
{
	[Serializable]
	public class ControllerButtonBinding : TallowClass
	{
		private const byte HeaderByte_InputActionID = 0x01;
		private const byte HeaderByte_MainButtonID = 0x02;
		private const byte HeaderByte_AltButtonID = 0x03;
		private const byte HeaderByte_Stop_This = 0x63;

		public InputActionID inputActionID;
		public InputDeviceButtonID mainButtonID;
		public InputDeviceButtonID altButtonID;
		public ControllerProfile controllerProfile;

		[Header("Defaults")]
		InputDeviceButtonID defaultMainButtonID;
		InputDeviceButtonID defaultAltButtonID;

		public ControllerButtonBinding(InputActionID newInputActionID, InputDeviceButtonID newMainButtonID, InputDeviceButtonID newAltButtonID)
		{
			inputActionID = newInputActionID;
			mainButtonID = newMainButtonID;
			altButtonID = newAltButtonID;

			// Defaults come from the constructor arguments, and ResetToDefaults copies them back,
			// so later edits to mainButtonID or altButtonID never change them.
			defaultMainButtonID = mainButtonID;
			defaultAltButtonID = altButtonID;
		}
		public void ResetToDefaults()
		{
			mainButtonID = defaultMainButtonID;
			altButtonID = defaultAltButtonID;
		}

		public void AddBytesToWriter(NetDataWriter writer)
		{
			// The action ID goes out with no header byte; ControllerProfile reads it to pick the
			// binding before calling ImportDataFromReader, so that method starts at the first
			// header.
			writer.Put((byte)inputActionID);

			writer.Put(HeaderByte_MainButtonID);
			writer.Put((byte)mainButtonID);

			writer.Put(HeaderByte_AltButtonID);
			writer.Put((byte)altButtonID);

			writer.Put(HeaderByte_Stop_This);
		}
		public void ImportDataFromReader(NetDataReader reader)
		{
			while (reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();
				// A header byte with no case is consumed and skipped; the loop ends at the stop
				// byte or when the reader runs out.
				switch (headerByte)
				{
					case HeaderByte_MainButtonID:
					mainButtonID = (InputDeviceButtonID)reader.GetByte(); break;

					case HeaderByte_AltButtonID:
					altButtonID = (InputDeviceButtonID)reader.GetByte(); break;

					case HeaderByte_Stop_This:
					return;
				}
			}
		}
		/// <summary>
		/// Reads and discards one record whose action ID has no binding, so the reader stays
		/// aligned on the next record.
		/// </summary>
		public static void ImportDataFromReader_ForDeprecatedInputActionID(NetDataReader reader)
		{
			while (reader.AvailableBytes > 0)
			{
				byte headerByte = reader.GetByte();
				switch (headerByte)
				{
					case HeaderByte_MainButtonID:
					reader.GetByte(); break;

					case HeaderByte_AltButtonID:
					reader.GetByte(); break;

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

		public string GetButtonNameForPlayer(Player player)
		{
			InputDeviceButton button = player.GetControllerForDisplayPurposes().GetButton(mainButtonID);
			// Only the main button is shown; null comes back when the button has no glyph profile.
			return button.glyphProfile ? button.glyphProfile.languageString_name.LocalisedString : null;
		}
	}
}
