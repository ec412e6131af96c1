/*
 * Holds one localisable string: English text set in the inspector, plus non-English text filled in
 * at runtime. A lookup for a non-English language falls back to the English text when that slot is
 * empty. VerifyStrings checks that each required bracketed variable appears in every non-empty
 * version. The string's ID is built from its parent group's name and its own object name, and
 * stays null until SetStringID runs.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
public class LanguageString : TallowBehaviour
{
	[Header("English")]
	[TextArea(1, 20)]
	public	string				english;

	[Header("Required Variables")]
	public	string[]			requiredVariables;

	[Header("Assigned @ Runtime")]
	[TextArea(1, 20)]
	public	string				nonEnglish;

	[Header("Note")]
	[TextArea(1, 20)]
	public 	string				note;

	// e.g. MainMenu_Button_Play
	[Header("Assigned @ Runtime")]
	private	string				_stringID;

	public void NullifyNonEnglishString()
	{
		nonEnglish = null;
	}

	public LanguageStringGroup Group
	{
		// Fetched from the parent on each access, so it is null when the parent has no
		// LanguageStringGroup.
		get { return transform.parent.GetComponent<LanguageStringGroup>(); }
	}

	public void VerifyStrings()
	{
		int requiredVariableCount = requiredVariables.Length;
		if (requiredVariableCount > 0)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < requiredVariableCount; i++)
			{
				// Each required name is wrapped in brackets, so "number" is checked as "[number]".
				string customVariable = sb.Clear().Add("[").Add(requiredVariables[i]).Add("]").ToString();
				VerifyString(english, customVariable);
				VerifyString(nonEnglish, customVariable);
			}
		}
	}

	private void VerifyString(string theString, string customVariable)
	{
		// Empty strings are skipped, so a missing translation raises no warning. Only present
		// strings lacking a variable are reported.
		if (Has.Length(theString))
		{
			if (!theString.Contains(customVariable))
				Debug.LogWarning("WARNING: StringID " + StringID + ": string " + theString + " is missing variable " + customVariable, gameObject);
		}
	}

	public string LocalisedString { get { return GetStringForLanguage(game.CurrentLanguage.id); } }

	public bool HasStringForLanguage(LanguageID languageID)
	{
		bool hasIt;
		
		// Unlike GetStringForLanguage, this does not fall back to English, so it reports whether a
		// real translation exists.
		if (languageID == LanguageID.English)
		{
			hasIt = Has.Length(english);
		}
		else
		{
			hasIt = Has.Length(nonEnglish);
		}

		return hasIt;
	}

	public string GetStringForLanguage(LanguageID languageID)
	{
		string stringToReturn;
		
		if (languageID == LanguageID.English)
		{
			stringToReturn = english;
		}
		else
		{
			stringToReturn = nonEnglish;
		}

		// An empty translation falls back to the English text.
		if (!Has.Length(stringToReturn))
		{
			stringToReturn = english;
		}

		return stringToReturn;
	}

	public string StringID { get { return _stringID; } }

	public void SetStringID()
	{
		// A parent named "MainMenu" and an object named "Button_Play" give "MainMenu_Button_Play".
		_stringID = New.StringBuilder(transform.parent.gameObject.name).Add("_").Add(gameObject.name).ToString();
	}
}
}
