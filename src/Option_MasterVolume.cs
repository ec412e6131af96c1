/*
 * Sets AudioListener.volume to the byte divided by ten; the default 10 gives full volume, 1.0.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_MasterVolume : Option
{
	protected override byte DefaultByteAmount => 10;
	public override string LocalSettingsKey => "MasterVolume";

	public override bool UsesOptionsFile => false;

	protected override void _OnChanged()
	{
		AudioListener.volume = ByteAmount/10f;
	}
}
}
