/*
 * Inspector-set data for one couch co-op player colour, with no behaviour of its own; other code
 * reads its fields. It pairs the colour ID with the tints for that player's HUD corners, name glow
 * and creature label. It also holds tints for the demon statue arrow, soul text, HUD glow,
 * level-up effects and quasi modal elements, plus the soul gib particle systems and their colours.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class CouchCoopPlayerProfile : TallowBehaviour
	{
		[Header("Couch Co-op Player Profile")]
		public PlayerColorID playerColorID;

		public Color hudCornerColor;
		public Color hudPlayerNameBackgroundGlowColor;
		public Color creatureLabelBackgroundColor;

		[Header("Demon Statue Arrow Color")]
		public Color demonStatueArrowColor;

		[Header("Soul Text")]
		public FloatingTextProfile floatingTextProfile;

		[Header("Soul HUD Bottom Glow Color")]
		public Color soulColor_hud_bottomGlow;

		[Header("Level Up Lines")]
		public Color levelUpColor_lineParticles;
		public Color levelUpColor_soulParticlesBig;
		public Color levelUpColor_soulParticlesSmall;
		public Color levelUpColor_gradient;
		public Color levelUpColor_circle;

		[Header("Quasi Modal Colors")]
		public Color quasiModalNameColor;
		public Color quasiModalNameOutlineColor;
		public Color quasiModalLineColor;
		public Color quasiModalExtraStreakGlowColor;
		public Color quasiModalDiagonalColor;

		[Header("Gib_Soul Particles")]
		public ParticleSystem soulParticles_onCollected;
		public ParticleSystem soulParticles_onCollectedCircle;

		[Header("Gib_Soul Colors")]
		public Color soulColor_particles_local_min;
		public Color soulColor_particles_local_max;
		public Color soulColor_particles_world_min;
		public Color soulColor_particles_world_max;
		public Color soulColor_particles_worldBig_min;
		public Color soulColor_particles_worldBig_max;
		public Color soulColor_particles_onCollectedCircle;
		public Color soulColor_particles_onCollectedBlast_min;
		public Color soulColor_particles_onCollectedBlast_max;
		public Color soulColor_backgroundGlow;
		public Color soulColor_darkFrontHalo;
	}
}
