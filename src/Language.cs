/*
 * Describes one selectable language and its formatting and layout settings, and gives subclasses
 * virtual hooks for language-specific text. Languages are found in Database.Global.languages by
 * their local settings key. A language counts as selectable when its GameObject is active or when
 * it is the one queued for download. Its strings file sits under streaming assets, named after the
 * LanguageID. Logo sprites and some derived values depend on game options read at the moment they
 * are accessed.
 */
using System;
using System.Text;
using UnityEngine;
using System.IO;

namespace Tallowmere2
{
public class Language : TallowBehaviour
{
	[Header("Language")]
	public	LanguageID			id;
	/// <summary>
	/// Key stored in local settings to identify this language. GetLanguage matches on it.
	/// </summary>
	public	string				localSettingsKey;

	[Header("Unity")]
	public	SystemLanguage		systemLanguage;

	[Header("Steam")]
	public	string				steamCode;

	[Header("Native Strings")]
	public	string				nativeName;
	public	string				nativeString_setLanguageToNativeName;
	public	string				nativeString_apply;

	[Header("Sprites")]											
	public	Sprite				sprite_titleLogo;
	public	Sprite				sprite_titleLogo_noBlood;
	public	Sprite				sprite_aboutLogo;
	public	Sprite				sprite_aboutLogo_noBlood;

	public	string				thousandSeparator = ",";
	public	string				colon = ":";
	public	string				threeDots = "...";
	public	string				bulletAndSpace = "• ";
	public	string				spaceBulletSpace = " • ";
	public	string				period = ".";
	public	string				singleSpace = " ";
	[Header("Formatting")]
	public	string				isoCode;
	[SerializeField]
	private string				dateFormatForGameStruct;
	public	bool				date_appendAmAndPm;
	public	string				commaAndSpace;

	public string IniUri
	{
		// Resolves to streamingAssetsPath/LanguageStrings/<id>.ini. For LanguageID.English, for
		// example, the file name is "English.ini".
		get { return Path.Combine(Application.streamingAssetsPath, "LanguageStrings", IniBasename); }
	}

	public string GetDateStringForGameStruct(DateTime dateTime)
	{
		// Formats the date with the language's own pattern. When appending is enabled it adds "
		// tt" lowercased, and dotted "a.m."/"p.m." forms are collapsed to "am"/"pm". The
		// replacements run over the whole built string.
		StringBuilder sb = New.StringBuilder(dateTime.ToString(dateFormatForGameStruct));

		if (date_appendAmAndPm)
		{
			sb.Add(dateTime.ToString(" tt").ToLower()).Replace("a.m.", "am").Replace("p.m.", "pm");
		}

		return sb.ToString();
	}
	
	public bool CanBeSelected
	{
		get
		{
			if (gameObject.activeSelf)
				return true;

			// An inactive language remains selectable while it is the one named in
			// languageToDownload.
			if (app.localSettings.languageToDownload == localSettingsKey)
				return true;
			
			return false;
		}
	}

	public static Language GetLanguage(string localSettingsKey)
	{
		// An empty key returns null without searching. Otherwise the first selectable language
		// with a matching key is returned.
		if (Has.Length(localSettingsKey))
		{
			foreach (Language language in Database.Global.languages)
			{
				if (language.CanBeSelected && localSettingsKey == language.localSettingsKey)
				{
					return language;
				}
			}
		}

		return null;
	}

	public string IniBasename
	{
		get { return New.StringBuilder(id.ToString()).Add(".ini").ToString(); }
	}

	[Header("Title Intro Settings")]
	public	float				titlePresentsVisibleDuration;

	[Header("Tab Navigation Padding")]
	public string tabNavigationPadding;

	[Header("Tab Width Overrides")]
	public	TabGroupWidthOverride[] tabGroupWidthOverrides;

	[Header("Context Menu Width")]
	public	short				contextMenuWidth_filterGroup = -1;

	[Header("Core Attribute Cell Title Font Size")]
	public	sbyte				coreAttributeCellTitleFontSize = -1;

	[Header("MiniPauseMenu Sizing")]
	public	byte				miniPauseMenu_extraWidth;

	[Header("Alert Box Sizing")]
	public	short				alertBox_width = -1;
	public	short				alertBox_height = -1;

	[Header("Feedback Window Sizing")]
	public	short				feedbackWindow_width = -1;

	[Header("Saved Game Container Sizing")]
	public	short				savedGameContainer_marginLeft = -1;

	[Header("QuasiModal Sizing")]
	public	short				quasiModalWidthOverride = -1;

	[Header("Your Gold Padding")]
	public	string				yourGoldPadding;

	[Header("iOS Plist")]
	public	bool				includeInIosPlist;

	public bool					usesFancyHeaderSizes = true;

	public Sprite TitleLogoSprite
	{
		get { return game.option_blood.IsEnabled ? sprite_titleLogo : sprite_titleLogo_noBlood; }
	}

	public Sprite AboutLogoSprite
	{
		get
		{
			// Falls back to the title logo when no about logo is assigned. The no-blood about logo
			// is used only when an about logo exists.
			if (!sprite_aboutLogo)
				return TitleLogoSprite;

			return game.option_blood.IsEnabled ? sprite_aboutLogo : sprite_aboutLogo_noBlood;
		}
	}

	// -- CUSTOMS

	public virtual void AppendSoulsFloatingTextToStringBuilder(StringBuilder sb, UInt32 amount)
	{
		// Exactly 1 uses the singular string. Any other amount, 0 included, uses the plural string
		// with "[number]" replaced.
		if (amount == 1)
			sb.Add(GetString("Soul_PlusOneSoul"));
		else
			sb.Add(GetString("Soul_PlusMultipleSouls")).Replace("[number]", amount);
	}

	public virtual void AppendKeysFloatingTextToStringBuilder(StringBuilder sb, UInt32 amount)
	{
		if (amount == 1)
			sb.Add(GetString("FloatingText_PlusOneKey"));
		else
			sb.Add(GetString("FloatingText_PlusMultipleKeys")).Replace("[number]", amount);
	}

	/// <summary>
	/// The base implementations leave the sentence unchanged. Subclasses override them to adjust
	/// wording.
	/// </summary>
	public virtual void ModifyWeaponUnlockSentenceForQuasiModalCanvas(StringBuilder sb)
	{
	}

	public virtual void ModifyCharacterClassUnlockSentenceForQuasiModalCanvas(StringBuilder sb)
	{
	}

	/// <summary>
	/// Defaults that a language subclass can override.
	/// </summary>
	public virtual float CanvasMenu_RefreshButtonWidth { get { return 200; } }

	public virtual string NativeString_TranslatedBy { get { return "<Language.NativeString_TranslatedBy>"; } }

	public virtual string[] Translators { get { return null; } }

	public virtual string EarlyAccess { get { return "Early Access"; } }
}
}
