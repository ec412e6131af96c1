/*
 * Drives an overlay through four states using one Timer: Hidden, BecomingVisible, Visible,
 * BecomingHidden, then Hidden again. BeginShowingOverlay and BeginHidingOverlay set the timer and
 * state, then call Update once immediately. Update lerps the CanvasGroup alpha, edge-particle
 * offsets, text zoom and particle scale from the smoothed timer percentage. With
 * usesFixedDuration, the Visible state re-arms the timer and hides itself when it runs out;
 * otherwise Update disables itself once fully visible. Overlays flagged lagsWhenEnabled stay
 * active when hidden, with particles paused and scaled to zero instead of the object being
 * deactivated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class Overlay : TallowBehaviour
	{
		// ■■■■■■■■■■ Variables ///////////////////////////////////
		[Header("Overlay")]
			public OverlayType type;
			public LanguageString languageString;
			public CanvasGroup canvasGroup;
			public Text textComponent_hidden;
			public Text textComponent_visible;
			/// <summary>
			/// Fade-in time, and also fade-out time unless customFadeoutDuration is positive.
			/// </summary>
			public float transitionDuration;
		
		[Header("Scales During Transition")]
			public bool scalesDuringTransition;
		
		[Header("Timer Line")]
			public TimerLine timerLine = null;

		[Header("Options")]
			public bool forceRestartIfNeeded;
			public bool zoomTextInAtStart;

		[Header("Screen Edge Particles")]
			public bool usesScreenEdgeParticles;
			public float hiddenOffset;
			public float visibleOffset;
			public ParticleSystem particleSystem_top;
			public ParticleSystem particleSystem_right;
			public ParticleSystem particleSystem_bottom;
			public ParticleSystem particleSystem_left;
			
		[Header("Center Particles")]
			public bool usesCenterParticles;
			public ParticleSystem particleSystem_center;
			
		[Header("Fixed Duration")]
			public bool usesFixedDuration;
			public float fixedDuration;
		
		[Header("Lags When Enabled")]
			public bool lagsWhenEnabled;
			public Image overlayImage;
			public ParticleSystem[] particleSystems;
		
		[Header("Assigned @ Runtime")]
			public OverlayState state = OverlayState.Hidden;
			public Timer timer = new Timer();
			/// <summary>
			/// -1 means no custom fade-out, so BeginHidingOverlay falls back to transitionDuration.
			/// </summary>
			public float customFadeoutDuration = -1.0f;
			public bool uppercaseString = true;
		
		
		// ■■■■■■■■■■ Methods ///////////////////////////////////
		public void Prewarm()
		{
			// Activates the object and runs one play-then-pause pass on the particles while alpha
			// is 0 and Update is off. The overlay stays invisible but active until shown.
			// particleSystems must be assigned, because pausing iterates it whatever the flags.
			this.gameObject.SetActive(true);
			this.PlayParticleSystems();
			this.PauseParticleSystems();
			this.canvasGroup.alpha = 0.0f;
			this.enabled = false;
		}
		
		public void OnUIScaleChanged(byte byteAmount) // Called only in CouchCoop mode
		{
			// Only the bottom particle system is rescaled, and overlay types other than the two
			// couch-coop ones are ignored.
			switch(this.type)
			{
				// These formulas were initially eyeballed in Unity and then arranged mathematically
				case OverlayType.CouchCoopStun:
				{
					float scale;
					// Thresholds are inclusive. For stun, 110 gives 1.15 and 125 gives 1.45, and
					// anything above 140 gives 1.75.
					if(byteAmount <= 100) scale = 1.0f;
					else if(byteAmount <= 110) scale = 1.15f;
					else if(byteAmount <= 120) scale = 1.3f;
					else if(byteAmount <= 130) scale = 1.45f;
					else if(byteAmount <= 140) scale = 1.6f;
					else scale = 1.75f;
				
					this.particleSystem_bottom.transform.localScale = new Vector3(scale, scale, scale);
					return;
				}
				
				case OverlayType.CouchCoopPoison:
				{
					float scale;
					// Poison uses the same thresholds in smaller steps, so 125 gives 1.3 and above
					// 140 gives 1.5.
					if(byteAmount <= 100) scale = 1.0f;
					else if(byteAmount <= 110) scale = 1.1f;
					else if(byteAmount <= 120) scale = 1.2f;
					else if(byteAmount <= 130) scale = 1.3f;
					else if(byteAmount <= 140) scale = 1.4f;
					else scale = 1.5f;
				
					this.particleSystem_bottom.transform.localScale = new Vector3(scale, scale, scale);
					return;
				}
			}
		}
		
		/// <summary>
		/// Reduces a full-screen overlay to a small couch-coop one that keeps only the bottom
		/// particle system. The other three are destroyed and set to null, which
		/// UpdateParticleSystemPositions detects through particleSystem_top.
		/// </summary>
		public void InitAsCouchCoopOverlay(OverlayType newType)
		{
			this.type = newType;
			
			if(this.overlayImage) {this.overlayImage.SetInactiveIfNeeded();}
			UnityEngine.Object.Destroy(this.particleSystem_top.gameObject);
			UnityEngine.Object.Destroy(this.particleSystem_right.gameObject);
			UnityEngine.Object.Destroy(this.particleSystem_left.gameObject);
			this.particleSystem_top = null;
			this.particleSystem_right = null;
			this.particleSystem_left = null;
			
			float scale = 0.73f;
			this.transform.localScale = new Vector3(scale, scale, scale);
			
			// Without its CanvasScaler, the overlay's 0.73 scale and (173, 34) position apply as
			// set.
			UnityEngine.Object.Destroy(this.gameObject.GetComponent<CanvasScaler>());
			
			var rt = this.gameObject.GetComponent<RectTransform>();
			float x = 173.0f;
			float y = 34.0f;
			rt.anchoredPosition = new Vector2(x, y);
			
			
			
			var particleDensityGroup = this.gameObject.GetComponent<ParticleDensityGroup>();
			// The density group then controls only the bottom system, at half its rate.
			particleDensityGroup.particleSystems = new ParticleSystem[]{this.particleSystem_bottom};
			particleDensityGroup.AdjustRates(0.5f);
			
			switch(this.type)
			{
				case OverlayType.CouchCoopStun:
				{
					// For stun, the bottom particles slide from 700 to 280 over 0.275 s, and the
					// timer line's parent is stretched to 1.4 wide.
					this.hiddenOffset = 700.0f;
					this.visibleOffset = 280.0f;
					this.transitionDuration = 0.275f;
					this.particleSystem_bottom.SetShapeScale(7.6f, 0.25f, 1.0f);
					this.particleSystem_bottom.SetVelocityOverLifetime_Y(16.75f, 10.0f);
					this.timerLine.transform.parent.localScale = new Vector3(1.4f, 1.0f, 1.0f);
					return;
				}
				
				case OverlayType.CouchCoopPoison:
				{
					// For poison, the offsets are equal so nothing slides; instead, particles
					// scale from 0 to 1. Fade-out captures 0.35 s before transitionDuration is set
					// to 0.25 s, so fading in takes 0.25 s and fading out takes 0.35 s.
					this.scalesDuringTransition = true;
					this.transitionDuration = 0.35f;
					this.customFadeoutDuration = this.transitionDuration;
					this.hiddenOffset = this.visibleOffset = 104.0f;
					this.transitionDuration = 0.25f;
					this.particleSystem_bottom.SetShapeScale(7.0f, 0.25f, 1.0f);
					this.particleSystem_bottom.SetNoiseX(10.0f);
					this.particleSystem_bottom.SetNoiseY(15.0f);
					// From here on, scaling, pausing and playing act only on the bottom system.
					this.particleSystems = particleDensityGroup.particleSystems;
					
					this.SetInactiveIfNeeded();
					
					return;
				}
			}
		}
		
		private void PlayParticleSystems()
		{
			// Playing happens only for lagsWhenEnabled overlays, restoring the unit scale that
			// PauseParticleSystems set to zero.
			if(lagsWhenEnabled)
			{
				foreach(var p in particleSystems)
				{
					p.Play(false);
					p.transform.localScale = Vector3.one;
				}
			}
		}
		
		public void PauseParticleSystems()
		{
			foreach(var p in particleSystems)
			{
				p.Pause(false);
				// Zero scale hides the paused particles while the object stays active.
				p.transform.localScale = Vector3.zero;
			}
		}
		
		public bool IsHidden
		{
			get
			{
				return this.state == OverlayState.Hidden;
			}
		}
		
		public void BeginShowingOverlay(float timerLineDuration)
		{
			// timerLine must be assigned for this overload.
			this.timerLine.SetDuration(timerLineDuration);
			this.BeginShowingOverlay();
		}
		
		public void BeginShowingOverlay()
		{
			// Showing restarts from Hidden or BecomingHidden. While becoming visible or already
			// visible, repeated calls are ignored unless forceRestartIfNeeded is set. A restart
			// resets the timer, so alpha starts again from 0.
			if(this.state == OverlayState.Hidden || this.state == OverlayState.BecomingHidden || this.forceRestartIfNeeded)
			{
				this.timer.SetNewDuration(this.transitionDuration);
				this.state = OverlayState.BecomingVisible;

				if(this.languageString)
				{
					string overlayString;
					if(this.uppercaseString)
					{
						overlayString = this.languageString.LocalisedString.ToUpper();
					}
					else
					{
						overlayString = this.languageString.LocalisedString;
					}
					
					if(this.textComponent_hidden)
					{
						this.textComponent_hidden.text = overlayString;
					}
					this.textComponent_visible.text = overlayString;
				}
				
				if(this.usesCenterParticles)
				{
					// Clear before Play removes particles left from an earlier showing.
					this.particleSystem_center.Clear();
					this.particleSystem_center.Play();
				}
				
				// Activate stuff
				this.EnableBehaviourIfNeeded();
				this.SetActiveIfNeeded();
				this.PlayParticleSystems();
				// This first Update applies the starting alpha and offsets before the next frame
				// renders.
				Update();
			}
		}
		
		public void BeginHidingOverlay()
		{
			if(this.state == OverlayState.BecomingVisible || this.state == OverlayState.Visible)
			{
				// Only a positive custom duration replaces transitionDuration.
				if(this.customFadeoutDuration > 0.0f)
				{
					this.timer.SetNewDuration(this.customFadeoutDuration);
				}
				else
				{
					this.timer.SetNewDuration(this.transitionDuration);
				}

				// Update may have disabled itself on reaching Visible, so it is re-enabled to run
				// the fade-out.
				this.enabled = true;
				this.state = OverlayState.BecomingHidden;
				
				if(this.usesCenterParticles)
				{
					this.particleSystem_center.Stop();
				}
				
				Update();
			}
		}
		
		private void Update()
		{
			// One smoothed percentage drives every fade-in and slide-out lerp in both transitions.
			float percent = this.timer.PercentageDoneSmoothStepDouble;
			switch(this.state)
			{
				case OverlayState.BecomingVisible:
				{
					if(this.usesScreenEdgeParticles)
					{
						float calculatedOffset = Mathf.Lerp(this.hiddenOffset, this.visibleOffset, percent);
						UpdateParticleSystemPositions(calculatedOffset);
					}

					if(this.zoomTextInAtStart)
					{
						float scale = Mathf.Lerp(1.5f, 1.0f, percent);
						this.textComponent_hidden.transform.localScale = new Vector3(scale, scale, scale);
					}
					
					if(this.scalesDuringTransition)
					{
						float scale = Mathf.Lerp(0.0f, 1.0f, percent);
						foreach(var particleSystem in this.particleSystems)
						{
							particleSystem.transform.localScale = new Vector3(scale, scale, scale);
						}
					}
					
					this.canvasGroup.alpha = percent;
					
					// Once faded in, a fixed-duration overlay re-arms the timer as its display
					// time and keeps Update running. Any other overlay stops updating until it is
					// hidden.
					if(this.timer.IsDone)
					{
						this.state = OverlayState.Visible;
						if(this.usesFixedDuration)
						{
							this.timer.SetNewDuration(this.fixedDuration);
						}
						else
						{
							this.enabled = false;
						}
					}
					
					break;
				}

				case OverlayState.Visible:
				{
					// The Visible state does work only for fixed-duration overlays, which start
					// hiding once the display time has elapsed.
					if(this.usesFixedDuration && this.timer.IsDone)
					{
						this.BeginHidingOverlay();
					}
					break;
				}

				case OverlayState.BecomingHidden:
				{
					if(this.usesScreenEdgeParticles)
					{
						float calculatedOffset = Mathf.Lerp(this.visibleOffset, this.hiddenOffset, percent);
						UpdateParticleSystemPositions(calculatedOffset);
					}

					if(this.scalesDuringTransition)
					{
						float scale = Mathf.Lerp(1.0f, 0.0f, percent);
						foreach(var particleSystem in this.particleSystems)
						{
							particleSystem.transform.localScale = new Vector3(scale, scale, scale);
						}
					}
					
					// Alpha follows the remaining-time curve rather than the percentage used for
					// the slide and scale.
					this.canvasGroup.alpha = this.timer.PercentageRemainingSmoothStep;
					if(this.timer.IsDone)
					{
						this.state = OverlayState.Hidden;
						// lagsWhenEnabled overlays stay active with paused particles. All others
						// deactivate the whole object.
						if(this.lagsWhenEnabled)
						{
							this.PauseParticleSystems();
						}
						else
						{
							this.gameObject.SetActive(false);
						}
					}
					
					break;
				}
			}
		}
		
		private void UpdateParticleSystemPositions(float calculatedOffset)
		{
			// The top system's presence stands for the right and left ones too. For an offset of
			// 280, top goes to (0, 280), right to (280, 0), left to (-280, 0) and bottom to (0,
			// -280).
			if(this.particleSystem_top)
			{
				this.particleSystem_top.transform.localPosition = new Vector2(0.0f, calculatedOffset);
				this.particleSystem_right.transform.localPosition = new Vector2(calculatedOffset, 0.0f);
				this.particleSystem_left.transform.localPosition = new Vector2(-calculatedOffset, 0.0f);
			}
			
			this.particleSystem_bottom.transform.localPosition = new Vector2(0.0f, -calculatedOffset);
		}
	}
}
