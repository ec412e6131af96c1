/*
 * Holds one setting, either a toggle or an int, byte, double or Vector2 amount picked by the uses
 * flags, with defaults from virtual properties that subclasses override. Every setter and toggle
 * funnels into OnChanged, which runs the subclass's _OnChanged hook and can save to the options
 * file, the local settings ini, or both. Values load from an ini through SetValueFromIni. Options
 * kept in the options file are written to a NetDataWriter as id, tag byte, value and a 255
 * terminator, and read back tag by tag. It also builds the titles, descriptions and toggle items
 * shown in menus.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
public class Option : TallowBehaviour
{
	public const byte ScreenBounds_Min = 95;
	public const byte ScreenBounds_Max = 100;

	/// <summary>
	/// Tags written before each value in AddBytesToWriter; ImportDataFromReader matches the same
	/// numbers as literals 1 to 5, so both places must change together.
	/// </summary>
	private const byte HeaderByte_IsEnabled   = 1;
	private const byte HeaderByte_IntAmount   = 2;
	private const byte HeaderByte_DoubleAmount = 3;
	private const byte HeaderByte_ByteAmount  = 4;
	private const byte HeaderByte_Vector2Amount = 5;



	[Header("Option")]
	public OptionID id;
	public OptionGroup group;
	public LanguageString languageString_name;
	public LanguageString languageString_description;
	public Sprite spriteForLogoAfterRightDescription;


	[Header("Toggleable?")]
	[SerializeField] private bool canBeEnabled;
	[SerializeField, Tooltip("This is either the current setting, or is the default setting loaded at runtime.")]
	private bool isEnabled;

	[Header("int")]
	public bool usesInt;
	[Tooltip("This is either the current amount, or is the default setting loaded at runtime.")]
	public int intAmount;

	[Header("byte")]
	public bool usesByte;
	[SerializeField]
	private byte byteAmount;

	[Header("double")]
	public bool usesDouble;
	[SerializeField]
	private double doubleAmount;

	[Header("Vector2")]
	public bool usesVector2;
	[SerializeField]
	private Vector2 vector2Amount;

	public virtual TouchscreenOption ThisTouchscreenOption => null;
	public virtual string LocalSettingsKey => null;
	public bool UsesLocalSettings => Has.Length(LocalSettingsKey);
	public virtual bool UsesOptionsFile => true;

	/// <summary>
	/// Checks the toggle flag first, then int, then byte; an option using only a double or Vector2
	/// logs an error and yields null.
	/// </summary>
	public virtual string ValueAsString
	{
		get
		{
			if (CanBeEnabled)
			{
				return IsEnabled?"true":"false";
			}
			if (usesInt)
			{
				return intAmount.ToString();
			}
			if (usesByte)
			{
				return byteAmount.ToString();
			}
			Debug.LogError("ERROR: Option.ValueAsString: No case here");
			return null;
		}
	}

	/// <summary>
	/// Only the first flag set is reset, in the order toggle, int, byte, double, Vector2; with no
	/// flag set nothing changes and OnChanged does not run.
	/// </summary>
	public virtual void ResetToDefault(bool saveToDisk)
	{
		if (canBeEnabled)
		{
			SetEnabled(DefaultEnabledState, saveToDisk);
			return;
		}
		if (usesInt)
		{
			SetInt(DefaultIntAmount, saveToDisk);
			return;
		}
		if (usesByte)
		{
			SetByte(DefaultByteAmount, saveToDisk);
			return;
		}
		if (usesDouble)
		{
			SetDouble(DefaultDoubleAmount, saveToDisk);
			return;
		}
		if (usesVector2)
		{
			SetVector2(DefaultVector2Amount, saveToDisk);
			return;
		}
	}

	/// <summary>
	/// Subclasses override these to give their defaults; the public wrappers expose the toggle, int
	/// and byte defaults to other code.
	/// </summary>
	protected virtual bool DefaultEnabledState => false;
	public bool DefaultBoolState => DefaultEnabledState;

	protected virtual int DefaultIntAmount => 0;
	public int _DefaultIntAmount => DefaultIntAmount;

	protected virtual byte DefaultByteAmount => 0;
	public byte _DefaultByteAmount => DefaultByteAmount;

	protected virtual double DefaultDoubleAmount => 0.0;

	protected virtual Vector2 DefaultVector2Amount => Vector2.zero;

	/// <summary>
	/// Unlike SetDouble and SetVector2, SetEnabled, SetInt and SetByte store the value and call
	/// OnChanged without checking the matching uses flag.
	/// </summary>
	public void SetEnabled(bool newEnabledState, bool saveToDisk)
	{
		isEnabled = newEnabledState;
		OnChanged(saveToDisk);
	}

	public void SetInt(int newInt, bool saveToDisk)
	{
		intAmount = newInt;
		OnChanged(saveToDisk);
	}

	public byte ByteAmount
	{
		get
		{
			if (!usesByte)
			{
				Debug.LogError("ERROR: Can't get ByteAmount - Option "+gameObject.name+" does not use bytes.");
				return 0;
			}
			return byteAmount;
		}
	}

	public void SetByte(byte newAmount, bool saveToDisk)
	{
		byteAmount = newAmount;
		OnChanged(saveToDisk);
	}

	public double GetDouble()
	{
		if (!usesDouble)
		{
			Debug.LogError("ERROR: Can't GetDouble - Option "+gameObject.name+" does not use double.");
			return 0.0;
		}
		return doubleAmount;
	}

	public void SetDouble(double newDouble, bool saveToDisk)
	{
		if (!usesDouble)
		{
			Debug.LogError("ERROR: Can't SetDouble - Option "+gameObject.name+" does not use double.");
			return;
		}
		doubleAmount = newDouble;
		OnChanged(saveToDisk);
	}

	public void SetVector2(Vector2 newVector2, bool saveToDisk)
	{
		if (!usesVector2)
		{
			Debug.LogError("ERROR: Can't SetVector2 - Option "+gameObject.name+" does not use Vector2.");
			return;
		}
		vector2Amount = newVector2;
		OnChanged(saveToDisk);
	}

	public Vector2 Vector2Amount
	{
		get
		{
			if (!usesVector2)
			{
				Debug.LogError("ERROR: Can't get Vector2Amount - Option "+gameObject.name+" does not use Vector2.");
				return Vector2.zero;
			}
			return vector2Amount;
		}
	}

	public bool CanBeEnabled => canBeEnabled;

	public virtual bool IsEnabled => isEnabled;

	/// <summary>
	/// When the ini has no entry for LocalSettingsKey the current value is left alone, so the
	/// default or an earlier value survives.
	/// </summary>
	public void SetValueFromIni(Ini ini)
	{
		if (ini.ContainsKey(LocalSettingsKey))
		{
			_SetValueFromIni(ini);
		}
	}
	/// <summary>
	/// Checks int, then byte, then toggle, a different order from ResetToDefault; saveToDisk is
	/// false because the value has just been read from disk.
	/// </summary>
	protected virtual void _SetValueFromIni(Ini ini)
	{
		if (usesInt)
		{
			int num = ini.GetInt(LocalSettingsKey, 0);
			SetInt(num, saveToDisk:false);
			return;
		}
		if (usesByte)
		{
			byte newAmount = ini.GetByte(LocalSettingsKey);
			SetByte(newAmount, saveToDisk:false);
			return;
		}
		if (CanBeEnabled)
		{
			bool newEnabledState_useContext = ini.GetBool(LocalSettingsKey);
			SetEnabled(newEnabledState_useContext, saveToDisk:false);
			return;
		}
		Debug.LogWarning("WARNING: Option._SetValueFromIni: "+gameObject.name+" is not an int, byte, nor bool");
	}

	public virtual void CreateCategoryItemsForCategory(Category category, CategoryItemGroup itemGroup)
	{
		if (WorksOnCurrentPlatform)
		{
			category.CreateCategoryItem(gameObject.name, new Action_ToggleOption(this)).itemGroup = itemGroup;
		}
	}

	public virtual string DebugPanelString => "<Option.DebugPanelString>";


	public virtual string Title => languageString_name.LocalisedString;
	public virtual string RightPanelTitle
	{
		get
		{
			if (!CanBeEnabled)
			{
				return Title;
			}
			return GetRightPanelTitleWithEnabledOrDisabled(Title, IsEnabled);
		}
	}
	/// <summary>
	/// For a title of Sound and isEnabled true this gives Sound, a colon and a space, then the
	/// localised COMMON_Enabled text wrapped green; false uses COMMON_Disabled wrapped red.
	/// </summary>
	public static string GetRightPanelTitleWithEnabledOrDisabled(string title, bool isEnabled)
	{
		System.Text.StringBuilder sb = New.StringBuilder(title).AddColonAndSpace();
		if (isEnabled)
		{
			return sb.Add(Database.Global._GetString("COMMON_Enabled").WrapAsGreen()).ToString();
		}
		return sb.Add(Database.Global._GetString("COMMON_Disabled").WrapAsRed()).ToString();
	}
	public virtual string Description
	{
		get
		{
			System.Text.StringBuilder sb = New.StringBuilder(languageString_description.LocalisedString);
			if (RequiresRestartToFullyApply)
			{
				sb.AddDoubleNewLine().Add(GetString("Option_RestartRequiredDescription").WrapAsOrangeWarning());
			}
			return sb.ToString();
		}
	}
	public virtual bool WorksOnCurrentPlatform => true;

	public virtual bool RequiresRestartToFullyApply => false;

	/// <summary>
	/// Only toggles flip, but OnChanged runs for every option, so a non-toggle just reapplies its
	/// current value and, by default, saves it.
	/// </summary>
	public void ToggleOption(bool saveToDisk = true)
	{
		if (canBeEnabled)
		{
			isEnabled = !isEnabled;
		}
		OnChanged(saveToDisk);
	}

	public void OnChanged(bool saveToDisk)
	{
		// With no global Game both the hook and the saving are skipped, so a change made at that
		// point only updates the field.
		if (!Game.Global)
		{
			return;
		}
		_OnChanged();
		// Both files can be written: the options file when UsesOptionsFile is true, and the local
		// settings ini when the option has a key.
		if (saveToDisk)
		{
			if (UsesOptionsFile)
			{
				Options.CommitOptionsFileToDisk();
			}
			if (UsesLocalSettings)
			{
				app.localSettings.WriteIniFileToDisk();
			}
		}
	}

	protected virtual void _OnChanged()
	{
	}

	/// <summary>
	/// Writes the ushort id, then one tag and value chosen by the first set flag in the order
	/// toggle, int, double, byte, Vector2, then 255; with no flag set only the id and 255 are
	/// written.
	/// </summary>
	public void AddBytesToWriter(NetDataWriter writer)
	{
		if (!UsesOptionsFile)
		{
			return;
		}
		writer.Put((ushort)id);
		if (canBeEnabled)
		{
			writer.Put(HeaderByte_IsEnabled);
			writer.Put(isEnabled);
		}
		else if (usesInt)
		{
			writer.Put(HeaderByte_IntAmount);
			writer.Put(intAmount);
		}
		else if (usesDouble)
		{
			writer.Put(HeaderByte_DoubleAmount);
			writer.Put(doubleAmount);
		}
		else if (usesByte)
		{
			writer.Put(HeaderByte_ByteAmount);
			writer.Put(byteAmount);
		}
		else if (usesVector2)
		{
			writer.Put(HeaderByte_Vector2Amount);
			writer.Put(vector2Amount);
		}
		writer.Put(byte.MaxValue);
	}

	/// <summary>
	/// Reads tag and value pairs until a 255 tag or the end of data; values go straight into the
	/// fields without checking the uses flags, and nothing is saved to disk.
	/// </summary>
	public void ImportDataFromReader(NetDataReader reader)
	{
		while (reader.AvailableBytes > 0)
		{
			// A tag byte other than 1 to 5 or 255 is passed over, and the next byte is read as a
			// tag.
			switch (reader.GetByte())
			{
			case byte.MaxValue:
				return;
			case 1:
				if (UsesOptionsFile)
				{
					isEnabled = reader.GetBool();
					OnChanged(saveToDisk:false);
				}
				else
				{
					// The value is still read and discarded, so the reader stays aligned for the
					// bytes that follow.
					reader.GetBool();
				}
				break;
			case 2:
				if (UsesOptionsFile)
				{
					intAmount = reader.GetInt();
					OnChanged(saveToDisk:false);
				}
				else
				{
					reader.GetInt();
				}
				break;
			case 3:
				if (UsesOptionsFile)
				{
					doubleAmount = reader.GetDouble();
					OnChanged(saveToDisk:false);
				}
				else
				{
					reader.GetDouble();
				}
				break;
			case 4:
				if (UsesOptionsFile)
				{
					byteAmount = reader.GetByte();
					OnChanged(saveToDisk:false);
				}
				else
				{
					reader.GetByte();
				}
				break;
			case 5:
				if (UsesOptionsFile)
				{
					vector2Amount = reader.GetVector2();
					OnChanged(saveToDisk:false);
				}
				else
				{
					reader.GetVector2();
				}
				break;
			}
		}
	}
}
}
