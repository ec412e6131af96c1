/*
 * Drives one player's heads-up display: it writes creature stats into text components and plays
 * tint lerps, font-size pops, shakes and particle bursts to animate changes. SetHealth turns the
 * health percentage into a bar width and, at 50% or below, into an overlay colour, a corner glow
 * alpha and particle emission rates. InitForCouchCoop restyles and recolours the panel for
 * shared-screen play, and RepositionForCouchCoop places it by player count, again on every
 * resolution change. A flag lets one-time steps in InitForCouchCoop run only on the first call.
 * Update resizes the icons panel from screen-space positions each frame, and SetInteractable
 * caches the last target so its tooltip is rebuilt only when the target changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class HUD_Singleplayer : HUD
	{
		/// <summary>
		/// Duration of every counter font-size pop, and also the shake length in ShakeAllPanels.
		/// </summary>
		private const float fontSizeLerpDuration = 0.3f;

		[Header("Singleplayer HUD")]

		[SerializeField] private Canvas canvas;

		public RectTransform rectTransform;

		public RectTransform rectTransform_topLeft;

		public GameObject healthbarSpike;

		[SerializeField] private RectTransform topLeftPoint;

		[SerializeField] private RectTransform topRightPoint_couchCoop;

		public Gib_Soul hudSoul;

		[Header("Player Name")]

		public Text text_playerName_hidden;

		public Text text_playerName_visible;

		public Image couchCoopPlayerNameBackgroundGlow;
		
		[Header("Couch Co-op Overlays")]

		public Overlay couchCoopStunOverlay;
		public Overlay couchCoopPoisonOverlay;

		[Header("Outskirt Blood Cell Containers / Low Health")]

		public Transform outskirtBloodCellContainer_top;
		public Transform outskirtBloodCellContainer_right;
		public Transform outskirtBloodCellContainer_bottom;
		public Transform outskirtBloodCellContainer_left;

		/// <summary>
		/// SetOutskirtEmissionRate reads element 0 as the current rate for the whole set.
		/// </summary>
		[SerializeField] private ParticleSystem[] outskirtCriticalParticles = new ParticleSystem[0];

		[Header("Shakers")]

		public Shaker creaturePanelShaker;

		public Shaker currentItemTooltipShaker;

		public Shaker inputControlsShaker;

		public Shaker roomNameShaker;

		public Shaker interactableTooltipShaker;

		public Shaker statusPanelShaker;

		[Header("Portrait")]

		public Image portrait;

		public ColorLerper redPortraitOverlayColorLerper;
		public ColorLerper purplePortraitOverlayColorLerper;
		public ColorLerper greenPortraitOverlayColorLerper;

		public Image couchCoopPortraitColorInnerBorder;

		[Header("Level")]

		public Text levelTextComponent;

		[Header("Icons Panel")]

		public RectTransform iconPanelRectTransform;
		public Transform iconPanelFarRightPoint;

		[Header("Health")]

		public HeartbeatThumper heartbeatThumper;

		[SerializeField] private RectTransform masterHealthPanelRectTransform;

		[SerializeField] private Text healthTextComponent_hidden;

		[SerializeField] private Text healthTextComponent_visible;

		[SerializeField] private RectTransform healthbarMaskRectTransform;

		[SerializeField] private ParticleSystem heartBloodSplashParticleSystem;

		[SerializeField] private Image lowHealthRedCornerGlow;

		/// <summary>
		/// Corner glow alpha at 50% health; SetHealth lerps from lowHealthRedCornerGlow_fullOpacity
		/// at 0% health to this value at 50%.
		/// </summary>
		[SerializeField] private float lowHealthRedCornerGlow_minorOpacity;

		[SerializeField] private float lowHealthRedCornerGlow_fullOpacity;

		[SerializeField] private ParticleSystem cornerBloodCells;

		[SerializeField] private ColorLerper healthFullHealOverlayLerper;

		[Header("Attack Power")]

		[SerializeField] private Text attackPowerTextComponent;

		public ParticleSystem doubleDamageParticles;

		public Shadow attackPowerText_regularShadow;

		public Bevel attackPowerText_doubleDamageBevel;

		[Header("Gold")]

		[SerializeField] private Text goldTextComponent;

		public FontSizeLerper goldFontSizeLerper;

		public ParticleSystem goldCircleParticleSystem;

		public ParticleSystem goldSparklesParticleSystem;

		[Header("Keys")]

		[SerializeField] private Text keysTextComponent;

		public FontSizeLerper keysFontSizeLerper;

		[Header("Souls")]

		[SerializeField] private Text soulsTextComponent;

		public FontSizeLerper soulsFontSizeLerper;

		public ParticleSystem soulCircleParticleSystem;

		public ParticleSystem soulBlastParticleSystem;

		public ParticleSystem soulParticles_local;

		public ParticleSystem soulParticles_world;

		public Image soulBottomGlowImage;

		[Header("Health Potions")]

		[SerializeField] private Text healthPotionsTextComponent;

		public FontSizeLerper healthPotionsFontSizeLerper;

		[Header("Kittens Rescued")]

		[SerializeField] private Text kittensRescuedTextComponent;

		public FontSizeLerper kittensRescuedFontSizeLerper;

		[Header("Low Health")]

		public Image lowHealthGradientOverlay;

		/// <summary>
		/// Low-health overlay colour at 50% health; lowHealthColorFull is the colour at 0%.
		/// </summary>
		public Color lowHealthColorNull;

		public Color lowHealthColorFull;

		public YourHealthIsLow yourHealthIsLow;

		[Header("Modifier UI for Solo Player")]

		public ModifierUI modifierUI;

		public RectTransform modifierItemContainer;

		public RectTransform modifierBottomPaddingContainer;

		public HudModifierUITimer hudModifierUITimer;

		[Header("Modifier UI for Treasure Chest")]

		public ModifierUI modifierUIForChest;

		[Header("Crown")]

		public Image crown;

		[Header("Bools")]

		public bool shaking;

		[Header("Assigned @ Runtime")]

		public InteractableObject lastInteractableObject;

		/// <summary>
		/// Set at the end of InitForCouchCoop so that later calls skip reparenting, spike removal,
		/// container moves and the -9 offset, which would otherwise repeat and stack.
		/// </summary>
		private bool hasBeenInitialisedForCouchCoopBefore;

		/// <summary>
		/// Horizontal slot each co-op panel takes in RepositionForCouchCoop.
		/// </summary>
		public const float CouchCoopHudWidth = 346f;

		// Properties

		private RectTransform HealthBarPanel
		{
			get
			{
				return masterHealthPanelRectTransform;
			}
		}

		private RectTransform IconsPanel
		{
			get
			{
				return iconPanelRectTransform;
			}
		}

		public override Overlay CouchCoopStunOverlay
		{
			get { return couchCoopStunOverlay; }
		}

		public override Overlay CouchCoopPoisonOverlay
		{
			get { return couchCoopPoisonOverlay; }
		}

		private void FlashRedPortraitOverlay()
		{
			redPortraitOverlayColorLerper.BeginLerping();
		}

		/// <summary>
		/// The duration is assigned before lerping starts so the new lerp uses it. The value stays
		/// on the lerper for later starts.
		/// </summary>
		public override void MakePortraitTurnPurple(float duration)
		{
			purplePortraitOverlayColorLerper.duration = duration;
			purplePortraitOverlayColorLerper.BeginLerping();
		}

		public override void MakePortraitTurnGreen(float duration)
		{
			greenPortraitOverlayColorLerper.duration = duration;
			greenPortraitOverlayColorLerper.BeginLerping();
		}

		/// <summary>
		/// The co-op overlays are only created in InitForCouchCoop, so each one is checked before
		/// it is hidden.
		/// </summary>
		public override void OnCreatureDied()
		{
			if (couchCoopStunOverlay)
			{
				couchCoopStunOverlay.BeginHidingOverlay();
			}

			if (couchCoopPoisonOverlay)
			{
				couchCoopPoisonOverlay.BeginHidingOverlay();
			}
		}

		public override void AnimateFullHealOverlay()
		{
			healthFullHealOverlayLerper.BeginLerping();
		}

		public override ModifierUI ModifierUI { get { return modifierUI; } }

		public override RectTransform TopLeftPoint { get { return topLeftPoint; } }
		public override RectTransform TopRightPoint_CouchCoop { get { return topRightPoint_couchCoop; } }

		// Methods

		public override void SetName(Creature creature)
		{
			// The hidden and visible text copies are kept in sync, as with the health text.
			string name = creature.creatureStruct.Name;
			text_playerName_hidden.text = name;
			text_playerName_visible.text = name;
		}

		public void InitForCouchCoop(int playerIndex, int totalPlayers)
		{
			// worldPositionStays is false, so the HUD keeps its local layout values under the
			// co-op container instead of its old world position.
			if (!hasBeenInitialisedForCouchCoopBefore)
			{
				bool worldPositionStays = false;
				transform.SetParent(game.couchCoopHudContainer, worldPositionStays);
			}

			if (!hasBeenInitialisedForCouchCoopBefore)
			{
				// The field is nulled after Destroy so later code sees the spike as gone.
				Object.Destroy(healthbarSpike);
				healthbarSpike = null;
			}

			// SetHealth scales the mask width from healthbarMaxWidth. The master panel is 12
			// wider, so it becomes 262.
			healthbarMaxWidth = 250f;

			Vector2 masterHealthSize = masterHealthPanelRectTransform.sizeDelta;
			masterHealthSize.x = healthbarMaxWidth + 12f;
			masterHealthPanelRectTransform.sizeDelta = masterHealthSize;

			// Zeroing anchorMax, size and pivot makes the anchoredPosition written by
			// RepositionForCouchCoop place the panel's corner directly.
			rectTransform_topLeft.anchoredPosition = Vector2.zero;
			rectTransform.anchorMax = Vector2.zero;
			rectTransform.sizeDelta = Vector2.zero;
			rectTransform.pivot = Vector2.zero;

			if (!hasBeenInitialisedForCouchCoopBefore)
			{
				modifierItemContainer.anchoredPosition = new Vector2(-2f, 0f);
				// Passing true keeps the container's world position while moving it under the
				// padding container. Update then moves the padding container between y 5 and -48.
				modifierItemContainer.SetParent(modifierBottomPaddingContainer, true);
			}

			if (!hasBeenInitialisedForCouchCoopBefore)
			{
				// This shift is applied only once; repeated calls would otherwise push both panels
				// a further 9 each time.
				float amountToBringUp = -9f;
				HealthBarPanel.anchoredPosition = HealthBarPanel.anchoredPosition.PlusY(amountToBringUp);
				IconsPanel.anchoredPosition = IconsPanel.anchoredPosition.PlusY(amountToBringUp);
			}

			RepositionForCouchCoop(playerIndex, totalPlayers);

			// The per-player profile supplies the name glow, portrait border and soul glow colours
			// used below.
			CouchCoopPlayerProfile couchCoopPlayerProfile = db2.GetCouchCoopPlayerProfile(playerIndex);

			_interactableTooltip.InitForCouchCoopInteractable();

			// Only the bottom outskirt container stays in co-op, at a new local position.
			outskirtBloodCellContainer_top.SetInactiveIfNeeded();
			outskirtBloodCellContainer_right.SetInactiveIfNeeded();
			outskirtBloodCellContainer_left.SetInactiveIfNeeded();
			outskirtBloodCellContainer_bottom.localPosition = new Vector3(1f, -105f, 0f);

			RectTransform cornerRedGlowRectTransform = lowHealthRedCornerGlow.GetComponent<RectTransform>();
			cornerRedGlowRectTransform.anchoredPosition = new Vector2(169f, -31f);
			lowHealthRedCornerGlow.transform.localScale = new Vector3(5f, 1.2f, 0.41f);

			Transform cornerbloodCellsTransform = cornerBloodCells.transform;
			cornerbloodCellsTransform.localPosition = new Vector3(166f, -202f, 0f);
			cornerbloodCellsTransform.localScale = new Vector3(0.63f, 0.63f, 0.63f);
			cornerbloodCellsTransform.localRotation = Quaternion.identity;

			text_playerName_hidden.SetActiveIfNeeded();
			couchCoopPlayerNameBackgroundGlow.color = couchCoopPlayerProfile.hudPlayerNameBackgroundGlowColor;
			couchCoopPlayerNameBackgroundGlow.SetActiveIfNeeded();

			couchCoopPortraitColorInnerBorder.color = couchCoopPlayerProfile.hudCornerColor;
			couchCoopPortraitColorInnerBorder.SetActiveIfNeeded();

			// The overlays are sized from the current UI scale setting, whether they are new or
			// were made on an earlier call.
			byte uiScaleAmount = game.option_uiScale.ByteAmount;

			// The overlays are instantiated under this HUD on the first call only. Later calls
			// just rescale them.
			if (!couchCoopStunOverlay)
			{
				couchCoopStunOverlay = Instantiate(game.overlay_stunned, transform);
				couchCoopStunOverlay.InitAsCouchCoopOverlay(OverlayType.CouchCoopStun);
			}

			couchCoopStunOverlay.OnUIScaleChanged(uiScaleAmount);

			if (!couchCoopPoisonOverlay)
			{
				couchCoopPoisonOverlay = Instantiate(game.overlay_poisoned, transform);
				couchCoopPoisonOverlay.InitAsCouchCoopOverlay(OverlayType.CouchCoopPoison);
			}

			couchCoopPoisonOverlay.OnUIScaleChanged(uiScaleAmount);

			// Each player index has its own healthbar render texture container, which is switched
			// to its regular mode and shown.
			HealthbarRenderTextureContainer healthbarRenderTextureContainer = game.GetHealthbarRenderTextureContainer(playerIndex);
			healthbarRenderTextureContainer.SetRegular();
			healthbarRenderTextureContainer.SetActiveIfNeeded();

			hudSoul.ApplyColors(playerIndex);
			soulBottomGlowImage.color = couchCoopPlayerProfile.soulColor_hud_bottomGlow;

			// This flag is set last, so every one-time step above has already run before it turns
			// true.
			hasBeenInitialisedForCouchCoopBefore = true;
		}

		/// <summary>
		/// The panels are laid out side by side around the screen's horizontal midpoint, with a 26
		/// gap. For example, at width 1920 with two players, player 0 gets 960-346-26=588 and
		/// player 1 gets 986. Any other player count or index leaves x at 0. The y value is always
		/// 105.
		/// </summary>
		private void RepositionForCouchCoop(int playerIndex, int totalPlayers)
		{
			Option_UIScale uiScaleSetting = game.option_uiScale;

			float fullSpaceUsedByEachHudPanel = CouchCoopHudWidth; // 346
			float xAnchoredPosition = 0f;
			float defaultXBuffer = 26f;
			float screenWidth = Screen.width;
			float midPoint = screenWidth * 0.5f;

			if (totalPlayers == 2)
			{
				if (playerIndex == 0)
				{
					xAnchoredPosition = midPoint - fullSpaceUsedByEachHudPanel - defaultXBuffer;
				}
				else if (playerIndex == 1)
				{
					xAnchoredPosition = midPoint + defaultXBuffer;
				}
			}
			else if (totalPlayers == 3)
			{
				// With three players the middle panel is centred on the midpoint. At width 1920
				// the x values are 415, 787 and 1159.
				if (playerIndex == 0)
				{
					xAnchoredPosition = midPoint - fullSpaceUsedByEachHudPanel * 1.5f - defaultXBuffer;
				}
				else if (playerIndex == 1)
				{
					xAnchoredPosition = midPoint - fullSpaceUsedByEachHudPanel * 0.5f;
				}
				else if (playerIndex == 2)
				{
					xAnchoredPosition = midPoint + fullSpaceUsedByEachHudPanel * 0.5f + defaultXBuffer;
				}
			}
			else if (totalPlayers == 4)
			{
				if (playerIndex == 0)
				{
					// With four players the raw x values at width 1920 are 216, 588, 960 and 1332.
					xAnchoredPosition = midPoint - fullSpaceUsedByEachHudPanel * 2f - defaultXBuffer * 2f;
				}
				else if (playerIndex == 1)
				{
					xAnchoredPosition = midPoint - fullSpaceUsedByEachHudPanel - defaultXBuffer;
				}
				else if (playerIndex == 2)
				{
					xAnchoredPosition = midPoint;
				}
				else if (playerIndex == 3)
				{
					xAnchoredPosition = midPoint + fullSpaceUsedByEachHudPanel + defaultXBuffer;
				}

				// The extra 13 centres the four-panel group. At width 1920 it spans 229 to 1691,
				// with a 26 gap between panels.
				xAnchoredPosition += defaultXBuffer * 0.5f;
			}

			rectTransform.anchoredPosition = new Vector2(xAnchoredPosition, 105f);
		}

		public override void OnScreenResolutionChanged(int playerIndex, int totalPlayers)
		{
			RepositionForCouchCoop(playerIndex, totalPlayers);
		}

		/// <summary>
		/// A hard reset only hides the canvas. SetCanvasEnabled also stops the low-health message
		/// and the portrait lerpers.
		/// </summary>
		public void HardReset()
		{
			SetCanvasEnabled(false);
		}

		public void SoftReset()
		{
			statusPanel.ReturnLabelsToPool();
			damageBar.DisableCanvasObject();
			SetHealthbarFadeColorRed();
		}

		/// <summary>
		/// The HUD starts hidden with all blood emission at zero. The co-op-only name and border
		/// elements are deactivated here, and InitForCouchCoop reactivates them.
		/// </summary>
		public override void OnGameAwake()
		{
			SetCanvasEnabled(false);

			damageBar.DisableCanvasObject();

			cornerBloodCells.SetEmissionRate(0);

			statusPanel.DisablePrefab();

			soulParticles_local.gameObject.SetActiveFalseThenTrue();
			soulParticles_world.gameObject.SetActiveFalseThenTrue();

			SetOutskirtEmissionRate(0);

			_interactableTooltip.SetInactiveIfNeeded();

			redPortraitOverlayColorLerper.SetInactiveIfNeeded();
			purplePortraitOverlayColorLerper.SetInactiveIfNeeded();
			greenPortraitOverlayColorLerper.SetInactiveIfNeeded();

			text_playerName_hidden.SetInactiveIfNeeded();
			couchCoopPlayerNameBackgroundGlow.SetInactiveIfNeeded();
			couchCoopPortraitColorInnerBorder.SetInactiveIfNeeded();
		}

		/// <summary>
		/// The particle systems are only touched when the first one's rate differs from the
		/// requested one. This relies on every system in the array being set together, which this
		/// method does.
		/// </summary>
		private void SetOutskirtEmissionRate(float rate)
		{
			if (outskirtCriticalParticles[0].emission.rateOverTime.constantMax != rate)
			{
				foreach (ParticleSystem outskirtCriticalParticle in outskirtCriticalParticles)
				{
					outskirtCriticalParticle.SetEmissionRate(rate);
				}
			}
		}

		/// <summary>
		/// Toggling this component's enabled flag stops Unity calling Update while the canvas is
		/// hidden. The comparison avoids redundant writes.
		/// </summary>
		public override void SetCanvasEnabled(bool newEnabled)
		{
			canvas.gameObject.SetActive(newEnabled);

			if (!newEnabled)
			{
				yourHealthIsLow.StopShowing();

				redPortraitOverlayColorLerper.SetInactiveIfNeeded();
				purplePortraitOverlayColorLerper.SetInactiveIfNeeded();
				greenPortraitOverlayColorLerper.SetInactiveIfNeeded();
			}

			if (enabled != newEnabled) enabled = newEnabled;
		}

		public override void SetPartyLeaderCaptainCrown(PlayerStruct playerStruct)
		{
			// The crown only shows in online games, for the player whose netID matches the host's.
			bool show = device.IsOnline && game.currentGameStruct.hostPlayerNetID == playerStruct.netID;

			crown.SetActiveAsNeeded(show);
		}

		public override void SetPortrait(Creature creature)
		{
			portrait.sprite = creature.body.profile.squarePortrait;
		}

		public override void SetLevel(Creature creature)
		{
			// The localised template's "[number]" placeholder is replaced with the level, cast to
			// int.
			levelTextComponent.text = New.StringBuilder(GetString("HUD_LvlNumber")).Replace("[number]", (int)creature.creatureStruct.level).ToString();
		}

		public override void SetHealth(Creature creature, bool splashBlood)
		{
			// The heartbeat thumper is optional, so it only gets the percentage when it is
			// assigned.
			float healthPercentage = creature.creatureStruct.HealthPercentage;

			if (heartbeatThumper)
			{
				heartbeatThumper.currentHealthPercentage = healthPercentage;
			}

			// The red portrait flash always plays on a splash, but the 40 blood particles only
			// emit when low-health effects are on.
			if (splashBlood)
			{
				if (ShowLowHealthGradientAndParticles) heartBloodSplashParticleSystem.Emit(40);
				redPortraitOverlayColorLerper.BeginLerping();
			}

			// The health text is only rewritten while its visible copy is active.
			if (healthTextComponent_visible.gameObject.activeSelf)
			{
				string newHealthText = creature.creatureStruct.HealthStringForHud;

				healthTextComponent_hidden.text = newHealthText;
				healthTextComponent_visible.text = newHealthText;
			}

			// The mask width is the ceiling of the scaled width. For example, 250 × 0.333 = 83.25
			// gives 84, and 0 health gives 0, which is raised to 1 below.
			int newHealthbarWidth = Mathf.CeilToInt(healthbarMaxWidth * healthPercentage);

			// don't want health to go completely away, otherwise it looks too weird
			if (newHealthbarWidth < 1) newHealthbarWidth = 1;

			Vector2 sizeDelta = healthbarMaskRectTransform.sizeDelta;
			sizeDelta.x = newHealthbarWidth;
			healthbarMaskRectTransform.sizeDelta = sizeDelta;

			// Above 50% health the overlay, glow and all blood emission are switched off. The
			// "health is low" message is only stopped if the overlay was showing.
			if (ShowLowHealthGradientAndParticles)
			{
				if (healthPercentage > 0.5f)
				{
					if (lowHealthGradientOverlay.gameObject.activeSelf)
					{
						lowHealthGradientOverlay.gameObject.SetActive(false);
						yourHealthIsLow.StopShowing();
					}

					lowHealthRedCornerGlow.SetInactiveIfNeeded();

					cornerBloodCells.SetEmissionRate(0);
					SetOutskirtEmissionRate(0);
				}
				else
				{
					// Progress runs from 0 at zero health to 1 at 50% health. For example, 20%
					// health gives 0.4, so the overlay colour and glow alpha sit 40% of the way
					// from their full values to their 50% values.
					float lowHealthGradientProgress = healthPercentage * 2f; // 0.45 * 2 = 0.9
					lowHealthGradientOverlay.color = Color.Lerp(lowHealthColorFull, lowHealthColorNull, lowHealthGradientProgress);

					Color lowHealthGlowColor = lowHealthRedCornerGlow.color;
					lowHealthGlowColor.a = Mathf.Lerp(lowHealthRedCornerGlow_fullOpacity, lowHealthRedCornerGlow_minorOpacity, lowHealthGradientProgress);
					lowHealthRedCornerGlow.color = lowHealthGlowColor;

					HealthSeverity healthSeverity = healthPercentage.GetHealthSeverity();

					lowHealthGradientOverlay.SetActiveIfNeeded();
					lowHealthRedCornerGlow.SetActiveIfNeeded();

					// At zero health the overlay and glow stay up, but both particle sources stop.
					if (creature.creatureStruct.currentHealth == 0)
					{
						cornerBloodCells.SetEmissionRate(0);
						SetOutskirtEmissionRate(0);
					}
					else
					{
						ushort desiredParticlesPerSecond;

						// Particle density 2 and 1 are the high and low settings, and any other
						// value turns blood particles off.
						byte particleAmount = game.option_particleDensity.ByteAmount;

						if (particleAmount == 2) // high
						{
							desiredParticlesPerSecond = 700;
						}
						else if (particleAmount == 1) // low
						{
							desiredParticlesPerSecond = 100;
						}
						else
						{
							desiredParticlesPerSecond = 0;
						}


						float rate;
						if (desiredParticlesPerSecond == 0)
						{
							rate = 0;
						}
						else
						{
							// InverseLerp clamps to the 0.25–0.5 band. At 25% health or less the
							// full rate applies, and at 50% the rate is 25. For example, 37.5%
							// health on high gives 700 to 25 at 0.5, which is 362.5.
							rate = Mathf.Lerp(desiredParticlesPerSecond, 25, Mathf.InverseLerp(0.25f, 0.5f, healthPercentage));
						}

						cornerBloodCells.SetEmissionRate(rate);

						// The outskirt particles only run when GetHealthSeverity reports Critical,
						// at 500 on high or 100 on low density. Otherwise they are set to zero.
						if (healthSeverity == HealthSeverity.Critical)
						{
							float outskirtRate;

							if (particleAmount == 2) // high
							{
								outskirtRate = 500f;
							}
							else if (particleAmount == 1) // low
							{
								outskirtRate = 100f;
							}
							else
							{
								outskirtRate = 0f;
							}

							SetOutskirtEmissionRate(outskirtRate);
						}
						else
						{
							SetOutskirtEmissionRate(0);
						}
					}
				}
			}
		}

		// Properties

		protected virtual bool ShowLowHealthGradientAndParticles => true;

		public override void SetAttackPower(Creature creature)
		{
			attackPowerTextComponent.text = NumberFormatter.FormatNumber((int)creature.creatureStruct.AttackPower);

			// Double damage swaps the text shadow for a bevel and runs the particles. The regular
			// case swaps them back and hides the particle object.
			if (creature.creatureStruct.AlterantTracker.hasDoubleDamage)
			{
				attackPowerText_regularShadow.enabled = false;
				attackPowerText_doubleDamageBevel.enabled = true;

				doubleDamageParticles.Play();

				// If the particle object was inactive, it is activated, cleared of old particles
				// and played again.
				if (!doubleDamageParticles.gameObject.activeSelf)
				{
					doubleDamageParticles.gameObject.SetActive(true);
					doubleDamageParticles.Clear();
					doubleDamageParticles.Play();
				}
			}
			else
			{
				attackPowerText_regularShadow.enabled = true;
				attackPowerText_doubleDamageBevel.enabled = false;
				doubleDamageParticles.SetInactiveIfNeeded();
			}
		}

		public override void SetGold(Creature creature, bool animate)
		{
			// On animate the gold counter pops its font size and emits one circle and two sparkle
			// particles.
			goldTextComponent.text = NumberFormatter.FormatNumber((int)creature.creatureStruct.gold);

			if (animate)
			{
				goldFontSizeLerper.LerpWithDuration(fontSizeLerpDuration);
				goldCircleParticleSystem.Emit(1);
				goldSparklesParticleSystem.Emit(2);
			}
		}

		public override void SetHealthPotions(Creature creature, bool animate)
		{
			healthPotionsTextComponent.text = NumberFormatter.FormatNumber(creature.creatureStruct.TotalAvailableHealthPotions);

			if (animate)
			{
				healthPotionsFontSizeLerper.LerpWithDuration(fontSizeLerpDuration);
			}
		}

		public override void SetKeys(Creature creature, bool animate)
		{
			keysTextComponent.text = NumberFormatter.FormatNumber((int)creature.creatureStruct.keys);

			if (animate)
			{
				keysFontSizeLerper.LerpWithDuration(fontSizeLerpDuration);
			}
		}

		public override void SetSouls(Creature creature, bool animate)
		{
			CreatureStruct cs = creature.creatureStruct;
			int currentSouls = (int)cs.souls;
			int maxSouls = (int)cs.MaxSouls;

			// The souls counter shows the current and maximum souls as "current / max".
			soulsTextComponent.text = New.StringBuilder(currentSouls).Add(" / ").Add(maxSouls).ToString();

			if (animate)
			{
				soulsFontSizeLerper.LerpWithDuration(fontSizeLerpDuration);
				soulCircleParticleSystem.Emit(1);
				soulBlastParticleSystem.Emit(12);
			}
		}

		public override void SetInventoryItem(Creature creature, ForceBool forceAnimate)
		{
			// A zero main-item ID leaves the modifier UI untouched.
			if (creature.creatureStruct.inventoryStruct.currentMainItemNetID.ushortValue > 0)
			{
				modifierUI.SetForInventoryItem(creature, forceAnimate);
			}
		}

		public override void SetInteractable(Creature creature, bool forceUpdateTextForChest = false)
		{
			bool menuOpenAndCanvasVisible = false;
			Interactable interactable = creature ? creature.body.currentInteractable : null;

			// With no creature, no interactable, a dead creature or the weapon wheel open, the
			// tooltip hides. The cache is cleared so the next valid target rebuilds it.
			if (!creature || !interactable || !creature.IsAlive || creature.WeaponWheelIsShowing)
			{
				_interactableTooltip.SetInactiveIfNeeded();
				lastInteractableObject = null;

				return;
			}

			// For the same target only its popup is refreshed. forceUpdateTextForChest lets the
			// full rebuild below run anyway.
			if (lastInteractableObject && lastInteractableObject == interactable.interactableObject)
			{
				lastInteractableObject.UpdatePopupUI(this, creature);

				if (!forceUpdateTextForChest)
				{
					return;
				}
			}

			bool anythingToShowInInteractableTooltips = false;
			lastInteractableObject = interactable.interactableObject;

			if (creature && interactable)
			{
				if (!menuOpenAndCanvasVisible)
				{
					_interactableTooltip.SetTooltipTextForInteractable(creature);
					_interactableTooltip.ShowTooltipIfNeeded();
				}

				DungeonRoomObject_TreasureChest treasureChest = interactable.interactableObject.ThisTreasureChest;

				// The chest modifier UI is filled and moved offscreen for a frame. Canvases are
				// forced to update so the layout is applied at once when it is visible.
				if (treasureChest && treasureChest.ShouldShowModifierUI)
				{
					modifierUIForChest.SetForTreasureChest(treasureChest, creature);
					modifierUIForChest.MoveOffscreenForAFrame();

					if (modifierUIForChest.ModifierUIIsVisible)
					{
						Canvas.ForceUpdateCanvases();
					}

					anythingToShowInInteractableTooltips = true;
				}
			}
			else
			{
				_interactableTooltip.SetInactiveIfNeeded();
			}

			// The chest modifier UI stays active only if the chest branch above ran on this call.
			modifierUIForChest.SetActiveAsNeeded(anythingToShowInInteractableTooltips);
		}

		public override void ShakeAllPanels(Player player)
		{
			// Unity's pixelPerfect snaps UI to whole pixels, so it is turned off here and the
			// shake offsets are not snapped.
			canvas.pixelPerfect = false;

			float duration = fontSizeLerpDuration;

			creaturePanelShaker.Shake(duration);
			currentItemTooltipShaker.Shake(duration);
			if (inputControlsShaker.gameObject.activeSelf) inputControlsShaker.Shake(duration);
			// The room name and low-health message only shake with a single human player. Optional
			// panels only shake while active.
			if (game.TotalHumanPlayers == 1)
			{
				roomNameShaker.Shake(duration);

				if (yourHealthIsLow.IsVisible) yourHealthIsLow.shaker.Shake(duration);
			}

			if (interactableTooltipShaker.gameObject.activeSelf) interactableTooltipShaker.Shake(duration);

			statusPanelShaker.Shake(duration);

			CreatureNameLabel creatureNameLabel = player.creature.body.currentNameLabel;
			if (creatureNameLabel) creatureNameLabel.shaker.Shake(duration);
		}

		/// <summary>
		/// The icons panel width is the screen-space x distance from the panel to its far-right
		/// marker, plus 17 padding. In co-op both values are scaled by the inverse-percentage
		/// result of the container's x scale. The sum is then multiplied by the UI downscale
		/// percentage.
		/// </summary>
		void Update()
		{
			Camera c = game.hudCamera;
			Vector2 thisIconPanelPosition = c.WorldToScreenPoint(iconPanelRectTransform.position);
			Vector2 iconPanelFarRightPointPosition = c.WorldToScreenPoint(iconPanelFarRightPoint.position);
			float distance = iconPanelFarRightPointPosition.x - thisIconPanelPosition.x;
			float defaultXPadding = 17f;

			bool couchCoop = game.TotalHumanPlayers > 1;

			if (couchCoop)
			{
				float scale = Math.GetInversePercentage(game.couchCoopHudContainer.localScale.x);
				distance *= scale;
				defaultXPadding *= scale;
			}

			Option_UIScale uiScaleOption = game.option_uiScale;
			distance += defaultXPadding;
			distance *= uiScaleOption.DownscalePercentage;

			if (!couchCoop)
			{
				// Without co-op, extra padding is added in proportion to how far the upscale
				// percentage is from 1, halved.
				distance += defaultXPadding * Mathf.Abs(1 - uiScaleOption.UpscalePercentage) * 0.5f;
			}

			Vector2 iconPanelSize = iconPanelRectTransform.sizeDelta;
			// sizeDelta is only written when the width actually changed.
			if (iconPanelSize.x != distance)
			{
				Vector2 newSize = new Vector2(distance, iconPanelSize.y);

				iconPanelRectTransform.sizeDelta = newSize;
			}

			// In co-op the modifier container's parent sits at y 5 while the interactable tooltip
			// is active and at y -48 otherwise. It is only written when it differs.
			if(couchCoop)
			{
				if(_interactableTooltip.gameObject.activeSelf)
				{
					if (modifierBottomPaddingContainer.anchoredPosition.y != 5f)
					{
						modifierBottomPaddingContainer.anchoredPosition = new Vector2(0f, 5f);
					}
				}
				else
				{
					if (modifierBottomPaddingContainer.anchoredPosition.y != -48f)
					{
						modifierBottomPaddingContainer.anchoredPosition = new Vector2(0f, -48f);
					}
				}
			}
		}
	}
}
