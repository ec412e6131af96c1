using UnityEngine;
using UnityEngine.UI;
using InControl;

namespace Tallowmere2
{
	/// <summary>
	/// Player icon in the assigner, also reused by Magic Mirror and Demon Statue screens.
	/// </summary>
	public class InputDeviceAssignerPlayerIcon : LevelUpCanvasIcon
	{
		[Header("InputDeviceAssignerPlayerIcon")]
		public ParticleSystem sparkles;// gets set in inspector


		// Confirm animation
		public ParticlePath particlePath;
		public Image deviceImage;// also gets shown when mouse auto-detects player, which doesn't need to enter the assigner (since 1 mouse will be shared by all players)
		public Scaler deviceImageScaler;//gets enabled when device is confirmed // gets set from inspector


		// Portrait
		[Header("Character Portrait")]
		public GameObject portraitContainer;
		public Image portrait;
		// misc
		[Header("Magic Mirror Stuff")]
		public Image magicMirrorAvatar;
		public CreatureBodyProfile creatureBodyProfile;
		public Image chains;


		// Demon statue
		[Header("Demon Statue Stuff")]
		public bool isForMysteryReward;
		public GameObject bonusStar;
		public ParticleSystem outerFlashParticles;



		public void ShowBonusStar(bool show)
		{
			bonusStar.SetActiveAsNeeded(show);
		}


		public void EmitSparkles()
		{
			sparkles.Emit(60);
		}


		protected override void OnGlowEnabled(bool newEnabled)
		{
			// The particle path is used only outside the quasi-modal canvas.
			if ( ! quasiModalCanvas)// activate particle path
			{
				particlePath.gameObject.SetActive(newEnabled);
				if (newEnabled)// confirmed
				{
					// The path is reset to full size because the confirm animation shrinks it to
					// zero.
					particlePath.objectToMove.localScale = Vector3.one;
					particlePath.scaler_enlarge.BeginScaling();// one time scaler
				}
			}

			// The border turns blue when the creature is unlocked for selection and red when it
			// isn't. This applies only to icons with a creature profile.
			if (creatureBodyProfile)// border blue or red
				selectedBorder.color = creatureBodyProfile.IsUnlockedForCharacterSelection ? game.quasiModalCanvas.iconBorderColor_blue : game.quasiModalCanvas.iconBorderColor_red;// Magic Mirror
		}


		public void ShowChains(bool show)
		{
			chains.SetActiveAsNeeded(show);
		}
	}
}
