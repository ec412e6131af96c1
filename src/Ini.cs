using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Tallowmere2
{
	/// <summary>
	/// Reads an ini file: one "key = value" per line, split at the first '='. Lines starting with ';'
	/// or '#' are comments and "[section]" lines are skipped, since all keys share one table. Keys and
	/// values are trimmed. A later line with the same key wins.
	/// </summary>
	public class Ini
	{
		readonly bool firstLetterIsAlwaysCapital;
		readonly Dictionary<string, string> keysAndValues;

		/// <summary>
		/// Last write time of the file, in Unix seconds (UTC); 0 when no file was read.
		/// </summary>
		public int modifiedTimestamp;

		/// <param name="path">The ini file; it may be null or missing, which reads as empty.</param>
		/// <param name="firstLetterIsAlwaysCapital">Keys are stored and looked up with an upper-case first letter.</param>
		/// <param name="caseInsensitive">Key lookups ignore case.</param>
		/// <param name="guaranteedExampleIniFile">Ini text read before the file, so its keys are always there; the file's own lines override them. May be null.</param>
		public Ini(string path, bool firstLetterIsAlwaysCapital, bool caseInsensitive, string guaranteedExampleIniFile)
		{
			this.firstLetterIsAlwaysCapital = firstLetterIsAlwaysCapital;
			keysAndValues = new Dictionary<string, string>(caseInsensitive ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal);

			if (guaranteedExampleIniFile != null)
			{
				ParseText(guaranteedExampleIniFile);
			}

			if (!string.IsNullOrEmpty(path) && System.IO.File.Exists(path))
			{
				ParseText(System.IO.File.ReadAllText(path));
				DateTime lastWriteUtc = System.IO.File.GetLastWriteTimeUtc(path);
				modifiedTimestamp = (int)new DateTimeOffset(lastWriteUtc).ToUnixTimeSeconds();
			}
		}

		/// <summary>Every key with its value, as read.</summary>
		public Dictionary<string, string> KeysAndValues
		{
			get { return keysAndValues; }
		}

		public bool ContainsKey(string key)
		{
			return keysAndValues.ContainsKey(NormaliseKey(key));
		}

		/// <summary>The value, or an empty string for a missing key.</summary>
		public string GetString(string key)
		{
			string value;
			return keysAndValues.TryGetValue(NormaliseKey(key), out value) ? value : string.Empty;
		}

		/// <summary>The value as a whole number, or defaultValue when missing or not a number.</summary>
		public int GetInt(string key, int defaultValue = 0)
		{
			int result;
			return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		/// <summary>The value as 0 to 255, or 0 when missing or out of range.</summary>
		public byte GetByte(string key)
		{
			byte result;
			return byte.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : (byte)0;
		}

		/// <summary>True for "true", "1", "yes" or "on" in any case; false otherwise, and for a missing key.</summary>
		public bool GetBool(string key)
		{
			string value = GetString(key).ToLowerInvariant();
			return value == "true" || value == "1" || value == "yes" || value == "on";
		}

		void ParseText(string text)
		{
			using (StringReader reader = new StringReader(text))
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					line = line.Trim();
					if (line.Length == 0) continue;
					if (line[0] == ';' || line[0] == '#') continue;
					if (line[0] == '[' && line[line.Length - 1] == ']') continue;

					int equalsIndex = line.IndexOf('=');
					if (equalsIndex <= 0) continue;

					string key = line.Substring(0, equalsIndex).Trim();
					string value = line.Substring(equalsIndex + 1).Trim();

					if (key.Length > 0)
					{
						keysAndValues[NormaliseKey(key)] = value;
					}
				}
			}
		}

		string NormaliseKey(string key)
		{
			if (!firstLetterIsAlwaysCapital || string.IsNullOrEmpty(key)) return key;
			return char.ToUpperInvariant(key[0]) + key.Substring(1);
		}
	}
}
