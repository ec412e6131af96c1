/*
 * An on-by-default toggle whose description adds a blank line and a how-long-ago-saved sentence
 * while offline and romping through a dungeon.
 */
using System.Text;
using LiteNetLib.Utils;

namespace Tallowmere2
{
public class Option_AutoSave : Option
{
	protected override bool DefaultEnabledState => true;
	public override string Description
	{
		get
		{
			System.Text.StringBuilder sb = new StringBuilder(languageString_description.LocalisedString);
			if (device.IsOffline && game.PlayerIsRompingThroughDungeon)
			{
				sb.AddDoubleNewLine().Add(game.currentGameStruct.GameWasSavedHowLongAgoSentence);
			}
			return sb.ToString();
		}
	}
}
}
