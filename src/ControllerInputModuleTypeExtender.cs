//===============================================
// extenders
//===============================================
using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Extension methods that turn a ControllerInputModuleType into localized text, looked up by
	/// key in the global database's string table.
	/// </summary>
	public static class ControllerInputModuleTypeExtender
	{
		/// <summary>
		/// Each of the three known types maps to its own string key; any other value returns a
		/// bracketed placeholder instead of a lookup.
		/// </summary>
		public static string DisplayName(this ControllerInputModuleType type)
		{
			switch(type)
			{
				case ControllerInputModuleType.InControl_Native: return Database.Global._GetString("Controller_InControlNative");
				case ControllerInputModuleType.InControl_Legacy: return Database.Global._GetString("Controller_InControlLegacy");
				case ControllerInputModuleType.SteamInput: return Database.Global._GetString("Controller_SteamInput");
				default: return "<ControllerInputModuleType.DisplayName>";
			}
		}

		/// <summary>
		/// Uses the same three cases with keys ending in _Description; unknown values get the same
		/// placeholder text that DisplayName returns.
		/// </summary>
		public static string Description(this ControllerInputModuleType type)
		{
			switch(type)
			{
				case ControllerInputModuleType.InControl_Native: return Database.Global._GetString("Controller_InControlNative_Description");
				case ControllerInputModuleType.InControl_Legacy: return Database.Global._GetString("Controller_InControlLegacy_Description");
				case ControllerInputModuleType.SteamInput: return Database.Global._GetString("Controller_SteamInput_Description");
				default: return "<ControllerInputModuleType.DisplayName>";
			}
		}
	}
}
