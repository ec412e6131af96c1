/*
 * Plays a level-up burst on a creature. SetColors tints five particle systems from a couch co-op
 * profile. BeginFollowing emits each system's burst and keeps the effect on the target until a
 * 4.6-second timer ends, when it hides and, if flagged, destroys itself.
 */
using UnityEngine;
namespace Tallowmere2
{
	public class LevelUpCreatureLines : TallowBehaviour
	{
		public void SetColors(CouchCoopPlayerProfile profile)
		{
			// Requires at least five particle systems, in this fixed order.
			particleSystems[0].SetStartColor(profile.levelUpColor_lineParticles);
			particleSystems[1].SetStartColor(profile.levelUpColor_soulParticlesBig);
			particleSystems[2].SetStartColor(profile.levelUpColor_soulParticlesSmall);
			particleSystems[3].SetStartColor(profile.levelUpColor_gradient);
			particleSystems[4].SetStartColor(profile.levelUpColor_circle);
		}
		public void BeginFollowing(Transform newTarget)
		{
			transformToFollow = newTarget;
			timer.SetNewDuration(Duration);
			SetActiveIfNeeded();
			this.EnableBehaviourIfNeeded();
			// Update runs first so the effect already sits at the target when particles are
			// emitted.
			Update();

			for (int i = 0; i < particleSystems.Length; i++)
			{
				var particleSystem = particleSystems[i];
				int amountToEmit = burstAmounts[i];
				// burstAmounts pairs with particleSystems by index; only the first system follows
				// the density option: 2 gives 300, 1 gives 50, 0 gives none, any other value keeps
				// the set amount.
				if (i == 0)
				{
					var option = game.option_particleDensity;
					var q = option.ByteAmount;
					if (q == 2)
					{
						amountToEmit = 300;
					}
					else if (q == 1)
					{
						amountToEmit = 50;
					}
					else if (q == 0)
					{
						amountToEmit = 0;
					}
				}
				particleSystem.Emit(amountToEmit);
			}
		}
		private const float Duration = 4.6f;

		[Header("Particle System Group")]
		public ParticleSystem[] particleSystems = new ParticleSystem[0];
		public int[] burstAmounts = new int[0];

		public Transform transformToFollow;

		public Timer timer = new Timer();
		[Header("Assigned @ Runtime")]
		public bool destroyOnFinish;
		private void Update()
		{
			if (transformToFollow)
				transform.position = transformToFollow.position;
			if (timer.IsDone)
			{
				gameObject.SetInactiveIfNeeded();
				if (destroyOnFinish)
					Destroy(gameObject);
			}
		}
	}
}
