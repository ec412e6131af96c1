/*
 * Declares a DevCommand subclass with no members of its own; all of its behaviour comes from the
 * base class.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_EarnRandomAchievement : DevCommand
	{
	}
}
