/*
 * Reads translated strings into dictionaries keyed by stringID. The Google Sheets path parses two
 * pasted columns, where column A holds IDs and column C holds translations, and pairs them by line
 * index into the shared download dictionary. The Ini paths parse key/value text and pass it to
 * ImportNonEnglishStringsFromDictionary. That method writes each translation onto the matching
 * LanguageString in the database and then reports strings that are ready for translation but still
 * have no text.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Tallowmere2 {
public class LanguageImporter {
const string quote = "\"";

public static LanguageImportResult ImportNonEnglishStringsFromGoogleSheets (string columnA, string columnC)
{
	Debug.Log("LanguageImporter.ImportNonEnglishStringsFromGoogleSheets: Parsing...");
	List<string> list_columnA = new List<string>();
	List<string> list_columnC = new List<string>();
	AddColumnToList(list_columnA, columnA);
	AddColumnToList(list_columnC, columnC);
	
	// Both columns must yield the same number of quoted lines, because row a of column A is paired
	// with row a of column C. On a mismatch the method returns before the dictionary is cleared,
	// so the previous contents stay.
	int totalInserted = list_columnA.Count;
	if (totalInserted != list_columnC.Count) {
		Debug.LogWarning(
			"LanguageImporter.ImportNonEnglishStringsFromGoogleSheets: ERROR: " +
			"list.Count mismatch. " +
			"list_columnA.Count: " + list_columnA.Count + ". " +
			"list_columnC.Count: " + list_columnC.Count
		);
		return LanguageImportResult.ListCountMismatch;
	}
	
	Dictionary <string, string> dict = Database.Global.gameState_downloadingLanguage.dict_stringIDs_nonEnglishStrings;
	// The dictionary is shared global state, so it is emptied and then fully refilled by this
	// import.
	dict.Clear();
	
	for (int a = 0;  a < totalInserted;  a++) {
		string stringID = list_columnA[a];
		// Only IDs that are non-empty, do not start with "/", start with an uppercase letter and
		// contain "_" are kept, as in "Leaderboards_PageXOfY". Skipped rows still use up their
		// index, so the pairing with column C is unchanged.
		if (
			Has.Length(stringID)
		&&
			!stringID.StartsWith("/") &&
			stringID.FirstLetterIsUppercase() &&
			stringID.Contains("_")
		) {
			// On a duplicate ID the first occurrence wins, and each later one is logged and
			// ignored.
			if (dict.ContainsKey(stringID)) {
				Debug.LogWarning("LanguageImporter.ImportNonEnglishStringsFromGoogleSheets: WARNING: Duplicate stringID found: " + stringID);
			}
			else {
				string nonEnglishString = list_columnC[a];
				dict.Add(stringID, nonEnglishString);
			}
		}
	}

	Debug.Log("LanguageImporter.ImportNonEnglishStringsFromGoogleSheets: Finished.");
	return LanguageImportResult.ImportedOkay;
}

/// <summary>
/// Adds one entry per trimmed line that starts with a quote and ends with either a comma or a
/// quote, and ignores every other line. For example, "Hello", becomes Hello after the leading quote
/// and the last two characters are removed, and "Bye" becomes Bye after only the last character is
/// removed.
/// </summary>
static void AddColumnToList (List<string> list, string column) {
	using (StringReader reader = new StringReader(column)) {
		string line;
		while ((line = reader.ReadLine()) != null) {
			line = line.Trim();
			if (line.StartsWith(quote)) {
				bool endsWithCommaQuote = line.EndsWith(",");
				if (endsWithCommaQuote || line.EndsWith(quote)) {
					line = line.Substring(1);
					int substringOffset = endsWithCommaQuote ? 2 : 1;
					line = line.Substring(0, line.Length - substringOffset).Trim();
					list.Add(line);
				}
			}
		}
	}
}

public static void ImportNonEnglishStringsFromIniUri (string iniUri, LanguageImportMode importMode) {
	bool asCSharpFile = false;
	bool mustExist = false;
	string existingContents = null;
	
	// Neither Ini call requires a file to exist. This one reads from the URI; the other parses
	// text already held in memory.
	Ini ini = new Ini(iniUri, asCSharpFile, mustExist, existingContents);
	ImportNonEnglishStringsFromDictionary(ini.KeysAndValues, importMode);
}

public static void ImportNonEnglishStringsFromIniContents (string existingContents, LanguageImportMode importMode) {
	bool asCSharpFile = false;
	bool mustExist = false;
	Ini ini = new Ini(null, asCSharpFile, mustExist, existingContents);
	ImportNonEnglishStringsFromDictionary(ini.KeysAndValues, importMode);
}

/// <summary>
///  first: stringID:
///
///     LanguageString first:
///     The "first" variable for a LanguageString is the original English string
///     before it has been processed (e.g. replacing words like game, version, demo, etc).
///     
/// second:
///
///     The non-English string.
/// </summary>
public static void ImportNonEnglishStringsFromDictionary (Dictionary<string, string> dict, LanguageImportMode importMode) {
	Database db = Database.GetDatabase();
	// This runs before the loop, so the values that follow come only from dict, and the check
	// below finds every string that dict left uncovered.
	db.NullifyNonEnglishStrings();
	Dictionary<string, LanguageString> dict_stringIDs_languageStrings = db.dict_stringIDs_languageStrings;
	
	foreach (KeyValuePair<string, string> pair in dict) {
		string stringID = pair.Key;
		// Unknown IDs are logged and skipped, and no new LanguageString is created for them.
		if (!dict_stringIDs_languageStrings.ContainsKey(stringID)) {
			Debug.LogWarning("WARNING: LanguageImporter.ImportNonEnglishStringsFromDictionary: dict_stringIDs_languageStrings does not contain key for stringID " + stringID);
		}
		else {
			// Replace [new_line] with real new lines.
			string nonEnglish = New.StringBuilder(pair.Value).Replace("[new_line]", "\n").ToString();
			
			// Set the LanguageString's "nonEnglish" variable,
			// but keep the "first" variable, as that's important.
			dict_stringIDs_languageStrings[stringID].nonEnglish = nonEnglish;
		}
	}
	
	List<LanguageString> nonEnglishStringsWithoutLength = new List<LanguageString>();
	foreach (LanguageString str in db.languageStrings) {
		// Only strings whose group is ready for translation are checked. Collection stops once the
		// list holds 101 entries.
		if (
			!Has.Length(str.nonEnglish) &&
			str.Group.IsReadyForTranslation &&
			nonEnglishStringsWithoutLength.Count <= 100
		) {
			nonEnglishStringsWithoutLength.Add(str);
		}
	}

	int totalNonEnglishStringsWithoutLength = nonEnglishStringsWithoutLength.Count;
	// At 100 or more empty strings, one summary warning is logged in place of the per-string
	// warnings, and the method returns.
	if (totalNonEnglishStringsWithoutLength >= 100) {
		Debug.LogWarning("WARNING: LanguageImporter.ImportNonEnglishStringsFromDictionary: 100 or more non-English strings have no length.");
		return;
	}
	
	if (totalNonEnglishStringsWithoutLength == 0) {
		// A clean result is logged only in verifying mode; other modes stay silent.
		if (importMode == LanguageImportMode.VerifyingNonEnglishStrings) {
			Debug.Log ("LanguageImporter: Finished verifying. All non-English strings look okay.");
		}
	}
	else {
		foreach (LanguageString str in nonEnglishStringsWithoutLength) {
			Debug.LogWarning("WARNING: LanguageImporter: LanguageString with stringID " + str.StringID + ": nonEnglishString has no length.", str);
		}
	}
}
}
}
