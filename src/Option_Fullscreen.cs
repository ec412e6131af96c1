/*
 * Fullscreen toggle kept in local settings; the first change in a session only sets a flag, and
 * later changes call App.SetFullScreen.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_Fullscreen : Option
{
	private bool hasBeenChangedThisSession;
	protected override bool DefaultEnabledState => true;
	public override string LocalSettingsKey => "FullScreen";

	public override bool UsesOptionsFile => false;

	protected override void _OnChanged()
	{
		if (!hasBeenChangedThisSession)
		{
			hasBeenChangedThisSession = true;
			return;
		}
		App.SetFullScreen(IsEnabled, "Option_Fullscreen._OnChanged");
	}
}
}
