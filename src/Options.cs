/*
 * Saves and restores the game's options as a byte stream: a series of entries, each of which the
 * reader expects to begin with a ushort option ID, ended by a STOP ID. AddOptionsToWriter writes
 * every option in the game's dictionary, then any keyboard and controller profiles that should be
 * saved, as counted blocks. ImportOptionsFromBytes reads that same layout back.
 * ImportOptionsFromDisk loads the options file first and then lets the local-settings options read
 * the ini. ResetOptions restores one option group or one player's bindings.
 */
using LiteNetLib.Utils;

namespace Tallowmere2
{
	/// <summary>
	/// The only field is foo. The options file is built from an instance of this struct, while the
	/// static methods do the reading and writing.
	/// </summary>
	public struct Options
	{
		public bool foo;

		public Options( bool newFoo )
		{
			foo = newFoo;
		}

		public static void AddOptionsToWriter( NetDataWriter writer )
		{
			var game = Game.Global;

			// General options
			foreach ( var kvp in game.dict_options )
				kvp.Value.AddBytesToWriter( writer );

			// A profile block is written only when at least one profile qualifies. It holds the
			// block ID, a byte count and then each qualifying profile's bytes. The reader loops on
			// that count, so it must match the number of profiles written.
			byte totalKeyboardProfilesToSave = game.TotalKeyboardProfilesThatShouldBeSavedToDisk;

			if ( totalKeyboardProfilesToSave > 0 )
			{
				writer.Put( (ushort)OptionID.KEYBOARD_PROFILES );
				writer.Put( totalKeyboardProfilesToSave );
				foreach ( KeyboardProfile keyboardProfile in game.keyboardProfiles )
					if ( keyboardProfile.ShouldBeSavedToDisk )
						keyboardProfile.AddBytesToWriter( writer );
			}

			byte totalControllerProfilesToSave = game.TotalControllerProfilesThatShouldBeSavedToDisk;

			if ( totalControllerProfilesToSave > 0 )
			{
				writer.Put( (ushort)OptionID.CONTROLLER_PROFILES );
				writer.Put( totalControllerProfilesToSave );
				foreach ( ControllerProfile controllerProfile in game.controllerProfiles )
					if ( controllerProfile.ShouldBeSavedToDisk )
						controllerProfile.AddBytesToWriter( writer );
			}

			// The reader returns when it meets this marker.
			writer.Put( (ushort)OptionID.STOP );
		}

		public static void CommitOptionsFileToDisk()
		{
			// The file is added to the app's file system, replacing any file already there, and
			// the out result is discarded.
			var file = new File( new Options( true ) );

			App.Global.fileSystem.AddOrReplaceFile( file, true, out _ );
		}

		static void ImportOptionsFromBytes( byte[] bytes )
		{
			var reader = new NetDataReader( bytes );
			Game game = Game.Global;

			// Reading ends when the bytes run out or when a Null or STOP ID is reached.
			while ( reader.AvailableBytes > 0 )
			{
				var option = (OptionID)reader.GetUShort();

				switch ( option )
				{
					case OptionID.Null:
						return;

					// Each profile entry starts with its profile ID byte, and that profile then
					// reads its own data from the same reader.
					case OptionID.KEYBOARD_PROFILES:
						byte totalKeyboards = reader.GetByte();
						for ( byte i = 0; i < totalKeyboards; i++ )
						{
							var profileID = (KeyboardProfileID)reader.GetByte();
							game.GetKeyboardProfile( profileID ).ImportDataFromReader( reader );
						}
						break;

					case OptionID.CONTROLLER_PROFILES:
						byte totalControllers = reader.GetByte();
						for ( byte i = 0; i < totalControllers; i++ )
						{
							var profileID = (ControllerProfileID)reader.GetByte();
							game.GetControllerProfile( profileID ).ImportDataFromReader( reader );
						}
						break;

					case OptionID.STOP:
						return;

					// An ID that is not in the options dictionary stops the import, because that
					// entry's length is unknown and later entries could not be lined up.
					default:
						if ( game.dict_options.ContainsKey( option ) )
							game.GetOption( option ).ImportDataFromReader( reader );
						else
							return;
						break;
				}
			}
		}

		public static void ResetOptions( OptionGroup group )
		{
			Game game = Game.Global;

			switch ( group )
			{
				// Binding resets apply to the player selected in the input category, or to the
				// menu's current player when that player is null.
				case OptionGroup.Input_KeyboardBindings:
					( game.category_inputForSpecificPlayer.player ?? game._canvasMenu.CurrentPlayer ).keyboardProfile.ResetAndCommitToDisk();
					break;

				case OptionGroup.Input_ControllerBindings:
					( game.category_inputForSpecificPlayer.player ?? game._canvasMenu.CurrentPlayer ).controllerProfile.ResetAndCommitToDisk();
					break;

				default:
					// Any other group resets each option whose group matches.
					foreach ( var kvp in game.dict_options )
					{
						Option option = kvp.Value;

						if ( option.group == group )
							option.ResetToDefault( true );
					}
					break;
			}
		}

		public static void ImportOptionsFromDisk()
		{
			App app = App.Global;

			// NORMAL options from file
			File file = app.fileSystem.OptionsFile;

			// With no options file, the byte import is skipped and only the local settings are
			// read.
			if ( file != null )
				ImportOptionsFromBytes( file.bytes );

			// OTHER local settings
			LocalSettings localSettings = app.localSettings;
			Ini ini = localSettings.Ini;

			// Local-settings options are read only when an ini exists.
			if ( ini != null )
			{
				foreach ( Option option in localSettings.options )
					option.SetValueFromIni( ini );
			}
		}
	}
}
