/*
 * Desktop loader that keeps the base loader's behaviour and overrides none of its hooks.
 */
using Tallowmere2;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace Tallowmere2 {
	public class DungeonRoomEditorFileLoader_GenericDesktop : DungeonRoomEditorFileLoader {
	}
} // end namespace
