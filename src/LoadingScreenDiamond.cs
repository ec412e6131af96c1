/*
 * One loading-screen diamond: a colour lerp plus shine particles, with one particle scaler started
 * on emit and the other on stop.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Tallowmere2
{
	public class LoadingScreenDiamond : MonoBehaviour
	{
		public void Reset()
		{
			colorLerper.Reset();

			shineParticles.Stop();
			shineParticles.Clear();
			particleScaler_a.enabled = false;
			particleScaler_b.ResetScaleToA();
		}
		public void BeginEmittingParticles()
		{
			if (!shineParticles.isPlaying)
			{
				// Particles start only while the image still has its start colour, so a diamond
				// that has changed colour does not restart them.
				if (colorLerper.image.color == colorLerper.colorStart)
				{
					shineParticles.Play();
					particleScaler_a.BeginScaling();
				}
			}
		}
		public void StopEmittingParticles()
		{
			if (shineParticles.isPlaying)
			{
				shineParticles.Stop();
				particleScaler_b.BeginScaling();
			}
		}
		[Header("Loading Screen Diamond")]
		public ColorLerper colorLerper;
		public ParticleSystem shineParticles;
		public Scaler particleScaler_a;
		public Scaler particleScaler_b;
	}
}
