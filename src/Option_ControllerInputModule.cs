/*
 * Chooses which controller input module is used, kept as a byte in the local settings ini, where
 * it appears as one of three strings. On change it sets the InControl manager's native input flag.
 * ValueAsString turns the module type back into the same strings that _SetValueFromIni reads, and
 * a change needs a restart to apply fully.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
public class Option_ControllerInputModule : Option
{
	private const string ValueString_InControl_Native = "InControl_Native";
	private const string ValueString_InControl_Legacy = "InControl_Legacy";
	private const string ValueString_SteamInput       = "SteamInput";

	/// <summary>
	/// Maps each ini string to a byte, e.g. SteamInput becomes 3; an unknown string only logs a
	/// warning and keeps the current byte.
	/// </summary>
	protected override void _SetValueFromIni(Ini ini)
	{
		string @string = ini.GetString(LocalSettingsKey);
		bool saveToDisk = false;
		switch (@string)
		{
		case ValueString_InControl_Native:
			SetByte(1, saveToDisk);
			break;
		case ValueString_InControl_Legacy:
			SetByte(2, saveToDisk);
			break;
		case ValueString_SteamInput:
			SetByte(3, saveToDisk);
			break;
		default:
			Debug.LogWarning("WARNING: Option_ControllerInputModule._SetValueFromIni: no case found for "+@string);
			break;
		}
	}
	public ControllerInputModuleType ModuleType => (ControllerInputModuleType)ByteAmount;
	public override string LocalSettingsKey => "ControllerInputModule";

	public override bool UsesOptionsFile => false;

	public override bool RequiresRestartToFullyApply => true;

	public override bool WorksOnCurrentPlatform => true;

	public override string ValueAsString
	{
		get
		{
			switch (ModuleType)
			{
				case ControllerInputModuleType.InControl_Native: return ValueString_InControl_Native;
				case ControllerInputModuleType.InControl_Legacy: return ValueString_InControl_Legacy;
				case ControllerInputModuleType.SteamInput:       return ValueString_SteamInput;
				default:
					break;
			}
			return null;
		}
	}

	protected override byte DefaultByteAmount => (byte)DefaultInputModuleType;
	public ControllerInputModuleType DefaultInputModuleType => ControllerInputModuleType.InControl_Legacy;

	protected override void _OnChanged()
	{
		// A byte of 0 is replaced by the default. SetByte calls OnChanged again, so this method
		// first runs once more with the default, then the outer call carries on, logging and
		// applying the same module.
		if (ByteAmount == 0) {
			bool saveToDisk = false;
			SetByte(DefaultByteAmount, saveToDisk);
		}
		ControllerInputModuleType type = ModuleType;
		Debug.Log("Controller Input Module: "+type);
		switch (ModuleType)
		{
			// SteamInput and any other type leave the native input flag as it was.
			case ControllerInputModuleType.InControl_Native: game.inControlManager.enableNativeInput = true; break;
			case ControllerInputModuleType.InControl_Legacy: game.inControlManager.enableNativeInput = false; break;
			case ControllerInputModuleType.SteamInput: break;
			default: break;
		}
	}

	public void CreateCategoryItemsForCategory(Category category)
	{
		// The default module's item is created first; an item whose action reports itself selected
		// becomes the category's selected item.
		if (DefaultInputModuleType == ControllerInputModuleType.InControl_Native)
		{
			CreateItemForInControlNative(category);
			CreateItemForInControlLegacy(category);
		}
		else
		{
			CreateItemForInControlLegacy(category);
			CreateItemForInControlNative(category);
		}
	}

	private void CreateItemForInControlLegacy(Category category)
	{
		Action_SetControllerInputModule action = new Action_SetControllerInputModule(ControllerInputModuleType.InControl_Legacy);
		CategoryItem item = category.CreateCategoryItem("incontrol legacy", action);
		item.itemGroup = db.categoryItemGroup_controllerModules;
		if (action.IsSelectedForRadioButton)
		{
			category.SetSelectedItem(item);
		}
	}

	private void CreateItemForInControlNative(Category category)
	{
		Action_SetControllerInputModule action = new Action_SetControllerInputModule(ControllerInputModuleType.InControl_Native);
		CategoryItem item = category.CreateCategoryItem("incontrol native", action);
		item.itemGroup = db.categoryItemGroup_controllerModules;
		if (action.IsSelectedForRadioButton)
		{
			category.SetSelectedItem(item);
		}
	}

	/// <summary>
	/// Counts module types as the InControl_Native value plus one.
	/// </summary>
	public byte TotalInputModules => (byte)((int)ControllerInputModuleType.InControl_Native + 1);
}
}
