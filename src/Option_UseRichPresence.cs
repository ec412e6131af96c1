/*
 * Rich presence option used by a Steam instance and a Discord instance, told apart by option ID
 * and on by default. Only those two IDs report as working here. Turning it off clears that
 * service's status, while turning it on does nothing here.
 */
namespace Tallowmere2
{
	public class Option_UseRichPresence : Option
	{
		protected override bool DefaultEnabledState => true;
		public override bool WorksOnCurrentPlatform
		{
			get
			{
				if ( ThisOptionIsForSteam )
					return true;

				if ( ThisOptionIsForDiscord )
					return true;

				return false;
			}
		}
		bool ThisOptionIsForSteam => id == OptionID.UseRichPresence_Steam;
		bool ThisOptionIsForDiscord => id == OptionID.UseRichPresence_Discord;

		protected override void _OnChanged()
		{
			if ( !IsEnabled )
			{
				if ( ThisOptionIsForSteam )
					platform.richPresenceModule.ClearStatus_Steam();
				else if ( ThisOptionIsForDiscord )
					platform.richPresenceModule.ClearStatus_Discord();
			}
		}
	}
}
