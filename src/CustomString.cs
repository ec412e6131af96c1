using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Editable text field with an optional max length, digits-only flag and password masking.
	/// </summary>
	public class CustomString : TallowBehaviour
	{
		[Header("Custom String")]
		public LanguageString languageString_header;
		public string theString;
		public ushort maxLength;
		public bool onlyAllowNumbers;
		public bool isPassword;



		public void SetStringAndTrimIfNeeded(string newString)
		{
			// Null or empty strings skip trimming. A maxLength of 0 means no limit.
			if (Has.Length(newString))
			{
				if (maxLength > 0 && newString.Length > maxLength)
				{
					newString = newString.Substring(0, maxLength);
				}
			}
			theString = newString;
		}

		public string StringToDisplay
		{
			get
			{
				if (!isPassword)
					return theString;
				return String.GetPasswordStars(theString);
			}
		}

		public string CosmeticStringToDisplay
		{
			get
			{
				if (Has.Length(theString))
					return StringToDisplay;
				// An empty value shows as grey "<None>" in the current language.
				return CanvasMenu.WrapStringAsGrey(("<" + GetString("COMMON_None") + ">").ToString());
			}
		}

		/// <summary>
		/// Parses the stored string, not the starred form shown for password fields.
		/// </summary>
		public int Int
		{
			get
			{
				return int.Parse(theString);
			}
		}

		public bool IsNullOrEmpty
		{
			get
			{
				return string.IsNullOrEmpty(theString);
			}
		}
	}
}
