/*
 * Pairs a file name, a file type and the file's bytes. The constructors that take a GameStruct,
 * Options or Account serialize it with a NetDataWriter when the File is created.
 * GetFileTypeFromFilenameSansExtension maps the names those constructors give back to their file
 * types.
 */
using System.IO;
using System.Text;
using UnityEngine;
using LiteNetLib.Utils;
using System;

namespace Tallowmere2
{
	[System.Serializable]
	public class File : TallowClass
	{
		[Header("File")]
		[SerializeField] private string filenameSansExtension;
		public FileType fileType;
		public byte[] bytes;

		public File(string newNameSansExtension, FileType newFileType, byte[] newBytes)
		{
			filenameSansExtension = newNameSansExtension;
			fileType = newFileType;
			bytes = newBytes;
		}

		/// <summary>
		/// Names starting with "SavedGame." are saved games; "Options" and "Account" must match
		/// exactly. Any other name gives FileType.Null.
		/// </summary>
		public static FileType GetFileTypeFromFilenameSansExtension(string filenameSansExtension)
		{
			if (String.StartsWith(filenameSansExtension, "SavedGame."))
			{
				return FileType.SavedGame;
			}
			else if (filenameSansExtension == "Options")
			{
				return FileType.Options;
			}
			else if (filenameSansExtension == "Account")
			{
				return FileType.Account;
			}
			else
			{
				return FileType.Null;
			}
		}

		public override string ToString()
		{
			return "FILE INFO: filenameSansExtension: " + filenameSansExtension + ". fileType: " + fileType + ". bytes.Length: " + bytes.Length;
		}
		
		public bool IsSavedGame
		{
			get { return (this.fileType == Tallowmere2.FileType.SavedGame); }
		}

		/// <summary>
		/// Adds ".t2" to the name; for example, "Account" becomes "Account.t2".
		/// </summary>
		public string NameWithExtension
		{
			get
			{
				StringBuilder sb = New.StringBuilder(filenameSansExtension);
				return sb.Add(".t2").ToString();
			}
		}

		public string NameSansExtension
		{
			get
			{
				return this.filenameSansExtension;
			}
		}

		#region NetDataWriter
		/// <summary>
		/// Each saved game gets its own file name: "SavedGame." plus the game's savefile ID, which
		/// GetFileTypeFromFilenameSansExtension then recognises as a saved game.
		/// </summary>
		public File(GameStruct gameStruct)
		{
			filenameSansExtension = "SavedGame." + gameStruct.SavefileIDAsString;
			fileType = FileType.SavedGame;
			NetDataWriter writer = new NetDataWriter();
			gameStruct.AddBytesToWriter(writer);
			this.bytes = writer.CopyData();
		}

		public File(Options options)
		{
			filenameSansExtension = "Options";
			fileType = FileType.Options;
			NetDataWriter writer = new NetDataWriter();
			Options.AddOptionsToWriter(writer);
			this.bytes = writer.CopyData();
		}

		public File(Account account)
		{
			filenameSansExtension = "Account";
			fileType = FileType.Account;
			NetDataWriter writer = new NetDataWriter();
			account.AddBytesToWriter(writer);
			this.bytes = writer.CopyData();
		}

		#endregion
	}
}
