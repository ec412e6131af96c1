/*
 * Particle density byte, default 2, kept in local settings. On change every density group gets the
 * new value, and each active human player with a creature has their HUD health refreshed.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_ParticleDensity : Option
{
	[Header("Option: Particle Density")]
	public ParticleDensityGroup[] densityGroups;
	protected override byte DefaultByteAmount => 2;
	public override string LocalSettingsKey => "ParticleDensity";

	public override bool UsesOptionsFile => false;

	protected override void _OnChanged()
	{
		foreach (ParticleDensityGroup g in densityGroups)
		{
			g.SetDensity(ByteAmount);
		}

		foreach (Player p in game.activeHumanPlayers)
		{
			Creature c = p.creature;
			if (c)
			{
				p.hud.SetHealth(c, false);
			}
		}
	}
}
}
