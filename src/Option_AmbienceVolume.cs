/*
 * Ambience volume is the stored byte divided by ten, so the default 2 gives 0.2; it lives in local
 * settings only.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
public class Option_AmbienceVolume : Option
{
	protected override byte DefaultByteAmount => 2;
	public override string LocalSettingsKey => "AmbienceVolume";

	public override bool UsesOptionsFile => false;

	protected override void _OnChanged()
	{
		game.musicPlayer_ambience.audioSource.volume = Volume;
	}

	public float Volume => ByteAmount/10f;
}
}
