/*
 * Music volume is the byte divided by ten, so the default 4 gives 0.4; it is applied to the music
 * player's audio source.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_MusicVolume : Option
{
	protected override byte DefaultByteAmount => 4;
	public override string LocalSettingsKey => "MusicVolume";

	public override bool UsesOptionsFile => false;

	protected override void _OnChanged()
	{
		game.musicPlayer.audioSource.volume = Volume;
	}

	public float Volume => ByteAmount/10f;
}
}
