/*
 * Decal cap kept in local settings, default 300, with eight lazily built preset limits from 0 to
 * 300.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_DecalLimit : Option
{
	private int[] limits;
	public int[] Limits
	{
		get
		{
			if (limits == null || limits.Length == 0)
			{
				limits = new int[] {
					0,
					25,
					50,
					100,
					150,
					200,
					250,
					300
				};
			}
			return limits;
		}
	}

	protected override int DefaultIntAmount => 300;
	public override string LocalSettingsKey => "DecalLimit";

	public override bool UsesOptionsFile => false;

	protected override void _OnChanged()
	{
		DecalFader fader = game.decalFader;
		// A drop such as 300 to 50, or a negative previous limit, calls the decrease handler; a
		// rise only records the new limit.
		if (intAmount < fader.previousLimit || fader.previousLimit < 0)
		{
			fader.OnDecalLimitDecreased();
		}
		fader.previousLimit = intAmount;
	}
}
}
