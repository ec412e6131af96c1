/*
 * Drives an orthographic game camera each frame: outside cutscenes it eases toward a target
 * transform or a stored point, and in cutscenes it holds a recorded position. On top of that it
 * adds random shake, chromatic aberration and a shake zoom, and tweens the orthographic size for
 * cutscene zooms. Callers set state through SetTarget/SetTargetPosition, Shake and the zoom
 * methods, and Update reads those flags and timers. When the shake timer finishes, Update clears
 * the shake state through ResetShakeStuff. SetCameraSize keeps the child cameras at the main
 * camera's size, and ApplyCouchCoopZoom widens the view until every human player fits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;


namespace Tallowmere2
{
	public class GameCamera : TallowBehaviour
	{
		//============================================================
		//  Constants
		//============================================================
		private const float zPosition = -10;


		//============================================================
		//  Members - In Inspector
		//============================================================
		[Header("Camera")]
				[SerializeField] private Camera unityCamera;
				/// <summary>
				/// Written to the game's main camera background in Awake.
				/// </summary>
				public Color blackColor;
		/// <summary>
		/// Used as the lerp fraction per second: with speed 5 and a 0.02 s frame, the camera covers
		/// 10% of the remaining distance that frame. Vector3.Lerp clamps the fraction, so speed
		/// times delta of 1 or more snaps straight to the target.
		/// </summary>
		public float speed;
				/// <summary>
				/// Kept at the main camera's orthographic size by SetCameraSize.
				/// </summary>
				[SerializeField] private Camera[] childUnityCameras;

		[Header("Zooming")]
		public bool isZooming;
		/// <summary>
		/// Start size of a zoom tween, captured from the camera when the zoom begins.
		/// </summary>
		public float zooming_sizeA;
		/// <summary>
		/// End size of the zoom tween; Update lerps from zooming_sizeA to this value by zoomTimer's
		/// smooth-step progress.
		/// </summary>
		public float zooming_sizeB;

		[Header("Couch Co-op Zoom")]
		public bool doingCouchCoopZoom;
		/// <summary>
		/// Last size ApplyCouchCoopZoom found that keeps every player within the screen margin.
		/// </summary>
		public float couchCoop_targetOrthoSize;

		/// <summary>
		/// Subtracted from DefaultSize by the three cutscene zoom methods; a default of 5 gives
		/// target sizes 4, 3 and 2.
		/// </summary>
		private const float cutsceneZoomIncrement = 1;
		private const float cutsceneZoomIncrement_closer = 2;
		private const float cutsceneZoomIncrement_closer2 = 3;

		[Header("Shake")]
		public bool shake;
		public bool shakeEffect_chromaticAberration;
		public bool shakeEffect_zoomIn;
		/// <summary>
		/// Regular uses the ShakeMaxAmount constants; any other value uses the larger 0.2 offset
		/// and 2.45 degree rotation.
		/// </summary>
		public ShakeAmount shakeAmount;
		/// <summary>
		/// Set by a death shake and cleared by ResetShakeStuff.
		/// </summary>
		public bool deathZoom;

		[Header("Post Processing Profile")]
		public PostProcessProfile postProcessingProfile;

		/// <summary>
		/// A death shake lasts three times this long, 0.9 s.
		/// </summary>
		private const float ShakeDuration = 0.3f;
		private const float ShakeMaxAmount_SideToSide = 0.1f;
		private const float ShakeMaxAmount_ZRotation = 0.7f;
		private const float ChromaticMaxIntensity = 0.25f;


		//============================================================
		//  Members - Assigned at Runtime
		//============================================================
		[Header("Assigned @ Runtime")]
		public GameCameraMode mode;
		/// <summary>
		/// While non-null, non-cutscene Update copies this transform's position into targetPosition
		/// every frame.
		/// </summary>
		[SerializeField] private Transform target;
		[SerializeField] private Creature targetCreature;
		/// <summary>
		/// Point the camera eases toward outside cutscenes; it keeps its last value when target is
		/// null.
		/// </summary>
		[SerializeField] private Vector3 targetPosition;
		/// <summary>
		/// Shakes at a fixed half strength with no timer and no rotation until
		/// StopShakingConstantly.
		/// </summary>
		[SerializeField] private bool shakingConstantly;
		/// <summary>
		/// Base position in cutscene mode when the cutscene isn't moving the camera and the target
		/// isn't the dummy target.
		/// </summary>
		[SerializeField] private Vector2 origPositionForShakingConstantly;

		public Timer zoomTimer = new Timer();
		public Timer shakeTimer = new Timer();
		/// <summary>
		/// While this list holds any entry, non-cutscene Update still computes a position but
		/// doesn't write it.
		/// </summary>
		public List< GameObject > objectsPreventingMovement = new List< GameObject >();


		
		//============================================================
		//  Class Definition - ConvertWorldPointToPixelPointWithUIScaling()
		//============================================================
		// the offset is to add the correct pixel offset considering the screen position of the
		// camera 
		public static Vector2 ConvertWorldPointToPixelPointWithUIScaling( Vector2 worldPoint, float xPixelOffset, float yPixelOffset )
		{
			// Projects through the main camera, scales by the UI downscale and adds the offset,
			// then floors. Example: screen x 801, scale 0.5, offset 3 gives floor(403.5) = 403.
			Game game = Game.Global;
			
			Vector2 screenPoint = game.MainUnityCamera.WorldToScreenPoint( worldPoint );

			float ourFlooredScale = game.option_uiScale.DownscalePercentage;
			
			Vector2 croppedScreenSpacePoint = new Vector2(
				Mathf.Floor( (screenPoint.x * ourFlooredScale) + xPixelOffset ),
				Mathf.Floor( (screenPoint.y * ourFlooredScale) + yPixelOffset )
				);

			return croppedScreenSpacePoint;
		}

		
		/// <summary>
		/// Every size change that should reach the child cameras goes through here; the shake
		/// zoom-in in Update writes unityCamera.orthographicSize directly instead.
		/// </summary>
		void SetCameraSize( float newSize )
		{
			unityCamera.orthographicSize = newSize;

			// ALSO SET CHILD UNITY CAMERA SIZES!
			foreach( Camera childCamera in childUnityCameras )
			{
				childCamera.orthographicSize = newSize;
			}
		}


		//============================================================
		//  Member Methods - Clipping
		//============================================================
		public void ZoomInCameraForCutscene( float duration )
		{
			// Tweens from the current size to one unit below DefaultSize over the duration, and
			// Update clears isZooming once zoomTimer is done. The forced Update also runs position
			// and shake logic, and it returns early while paused unless the game state allows
			// camera movement.
			this.isZooming = true;
			this.zooming_sizeA = this.unityCamera.orthographicSize;
			this.zooming_sizeB = DefaultSize - cutsceneZoomIncrement;

			this.zoomTimer.SetNewDuration( duration );
			Update(); // FORCE IT TO UPDATE THIS FRAME, BECAUSE WE CHECK OUTSIDE FOR IF ZOOMING_IS_INPROGRESS
		}
		public void ZoomInCameraForCutscene_Closer( float duration )
		{
			// Same tween, ending two units below DefaultSize.
			this.isZooming = true;
			this.zooming_sizeA = this.unityCamera.orthographicSize;
			this.zooming_sizeB = DefaultSize - cutsceneZoomIncrement_closer;

			this.zoomTimer.SetNewDuration( duration );
			Update(); // FORCE IT TO UPDATE THIS FRAME, BECAUSE WE CHECK OUTSIDE FOR IF ZOOMING_IS_INPROGRESS
		}
		public void ZoomInCameraForCutscene_Closer2( float duration )
		{
			// Same tween, ending three units below DefaultSize.
			this.isZooming = true;
			this.zooming_sizeA = this.unityCamera.orthographicSize;
			this.zooming_sizeB = DefaultSize - cutsceneZoomIncrement_closer2;

			this.zoomTimer.SetNewDuration( duration );
			Update(); // FORCE IT TO UPDATE THIS FRAME, BECAUSE WE CHECK OUTSIDE FOR IF ZOOMING_IS_INPROGRESS
		}


		/// <summary>
		/// A null target stops Update from overwriting targetPosition, so the camera keeps easing
		/// toward the last stored point.
		/// </summary>
		public void SetTarget( Transform newTarget, Creature newTargetCreature )
		{
			this.target = newTarget;
			this.targetCreature = newTargetCreature;
		}
		public void SetTargetPosition( Vector2 newPosition )
		{
			// The target is cleared first; otherwise the next Update would overwrite the new point
			// with the target's position. targetPosition.z is left as it was, since every position
			// write forces z to zPosition.
			SetTarget( null, null );

			this.targetPosition.x = newPosition.x;
			this.targetPosition.y = newPosition.y;
		}
		public Transform Target
		{
			get
			{
				return this.target;
			}
		}
		public Camera UnityCamera
		{
			get
			{
				return this.unityCamera;
			}
		}
		public float DefaultSize
		{
			get
			{
				// Comes from the current platform's camera size profile, so the zoom sizes below
				// are relative to it.
				return this.app.currentPlatform.defaultCameraSizeProfile.defaultSize;
			}
		}
		public float ZoomedInClosestSize
		{
			get
			{
				// The shake zoom-in starts 0.15 below the default, for example 4.85 for a default
				// of 5.
				return DefaultSize - 0.15f;
			}
		}
		public float DeathZoomSize
		{
			get
			{
				// Equal to ZoomedInClosestSize, so deathZoom selects the same zoom depth as a
				// normal shake.
				return ZoomedInClosestSize;
			}
		}



		private void Awake()
		{
			// Colours the game's main camera, which is reached through game rather than
			// unityCamera, then resets everything.
			this.game.MainUnityCamera.backgroundColor = blackColor;
			HardReset();
		}
		/// <summary>
		/// Restores Default mode, DefaultSize on all cameras, and cleared zoom, couch co-op and
		/// shake flags. The target and the position are left alone.
		/// </summary>
		public void ResetSizeAndMode()
		{
			this.mode = GameCameraMode.Default;
			SetCameraSize( DefaultSize );
			this.doingCouchCoopZoom = false;
			this.isZooming = false;
			ResetShakeStuff();
		}



		public void HardReset()
		{
			// After hard reset, we don't want zooming in progress anymore - if it were
			this.isZooming = false;

			// Besides size and mode, this also clears shake flags and disables chromatic
			// aberration; the lines after also zero its intensity.
			ResetSizeAndMode();
			this.postProcessingProfile.SetChromaticAberrationEnabled( false );
			this.postProcessingProfile.SetChromaticIntensity( 0 );
			this.postProcessingProfile.SetDepthOfFieldEnabled( false );
			// Grain is on only while the application is playing.
			this.postProcessingProfile.SetGrainEnabled( Application.isPlaying );
			// Leaves the camera easing toward the world origin with no target.
			SetTargetPosition( Vector2.zero );
		}



		public void Shake( bool applyChromaticAberration, bool zoomIn, ShakeAmount newShakeAmount, bool doDeathEffect )
		{
			// During a running shake, a new call keeps the first call's effects and amount but
			// still restarts the timer and can add the death flag.
			if( this.shake == false )
			{
				this.shakeEffect_chromaticAberration = applyChromaticAberration;
				this.shakeEffect_zoomIn = zoomIn;
				this.shakeAmount = newShakeAmount;
			}

			this.shake = true;
			if( doDeathEffect )
			{
				this.deathZoom = true;
			}
			this.postProcessingProfile.SetChromaticAberrationEnabled( true );

			// A death shake lasts 0.9 s; any other shake lasts 0.3 s.
			float newDuration = (doDeathEffect) ? ShakeDuration * 3f : ShakeDuration;
			this.shakeTimer.SetNewDuration( newDuration );
		}

		public void StartShakingConstantly()
		{
			// Records the current position as the cutscene base that Update shakes around.
			this.origPositionForShakingConstantly = this.transform.position;
			this.shakingConstantly = true;
		}
		public void StopShakingConstantly()
		{
			this.shakingConstantly = false;
		}



		//============================================================
		//  Member Methods - Lifecycle
		//============================================================
		public void Update()
		{
			// Paused but allowed to move: position lerps use unscaled delta so the camera still
			// moves.
			bool usingModifiedTimescale = (Time.timeScale <= 0) && this.game.GameState.AllowCameraMovementDuringPause;


			// Return if we shouldn't be doing camera movement at all right now
			if( Time.timeScale <= 0.0f && game.GameState.AllowCameraMovementDuringPause == false )
			{
				return;
			}


			// In cutscene mode no targeting happens and the position comes from the cutscene
			// branch below.
			bool usingCutsceneMode = (this.mode == GameCameraMode.Cutscene);

			if( usingCutsceneMode == false )
			{
				//
				// Position logic for non-cutscene
				//

				// Quasimodal targeting
				bool usingQuasiModalCanvas = (this.mode == GameCameraMode.UsingQuasiModalCanvas);
				// On a quasi-modal canvas with no target, targets the player's body centre when
				// both creature and body exist.
				if( this.target == null && usingQuasiModalCanvas )
				{
					Creature playerCreature = this.db2.gameState_usingQuasiModalCanvas.Player.creature;

					if( playerCreature )
					{
						CreatureBody creatureBody = playerCreature.body;

						if( creatureBody )
						{
							// Set target to creature body CENTER (not pivot) - we'll modify the point after
							SetTarget( creatureBody.centerPoint, playerCreature );
						}
					}
				}




				if( this.target != null )
				{
					if( usingQuasiModalCanvas )
					{
						// Target the middle of the screen's vertical + "a little up or down depending on the specific quasimodal canvas type"
						Vector2 cameraMiddleOfScreenPosition = (Vector2)this.unityCamera.ScreenToWorldPoint( Vector2.zero );
						// Distance between the world points at the bottom and top screen edges,
						// that is the visible height in world units; an orthographic size of 5
						// gives 10.
						float defaultScreenHeightCenterWorld = Mathf.Abs( ((Vector2)this.unityCamera.ScreenToWorldPoint( new Vector2( 0, Screen.height ) )).y   -   cameraMiddleOfScreenPosition.y );

						GameState_UsingQuasiModalCanvas canvasState = this.db2.gameState_usingQuasiModalCanvas;
						// Vertical lift as a fraction of visible height: with height 10, 0.25
						// raises the point by 2.5.
						float yFactorA;
						if( canvasState.DemonStatue )
						{
							yFactorA = 0.23f;
						}
						else if( canvasState.MagicMirror || canvasState.WeaponRack )
						{
							yFactorA = 0.25f;
						}
						else
						{
							yFactorA = 0.167f;
						}

						// The point is built from the creature centre the canvas stored, not from
						// the live target, which only decides that this branch runs.
						Vector2 playerCenterPosition = game.quasiModalCanvas.originalCreatureCenterPosition;

						Vector3 targetVector = playerCenterPosition;
						targetVector.y += ( defaultScreenHeightCenterWorld * yFactorA );

						// x lies halfway between the player and the canvas's camera transform: 0
						// and 4 give 2.
						targetVector.x = Mathf.Lerp( playerCenterPosition.x, canvasState.TransformForGameCamera.position.x, 0.5f );
						this.targetPosition = targetVector;
					}
					else
					{
						// Any other mode follows the target transform directly.
						this.targetPosition = this.target.position;
					}
				}
			}


			//
			// Calculate PositionToSet, which we'll set transform to laterrrr
			//
			Vector3 positionToSet;

			if( usingCutsceneMode )
			{
				// While the cutscene moves the camera, the current position is kept so only shake
				// is added on top.
				if( this.game.cutscene.IsMovingCamera )
				{
					positionToSet = base.transform.position;
				}
				else
				{
					if( this.target == this.game.dummyGameCameraTarget )
					{
						positionToSet = this.game.dummyGameCameraTarget.position;
					}
					else
					{
						positionToSet = this.origPositionForShakingConstantly;
					}
				}
			}
			else
			{
				// Paused-but-allowed uses unscaled delta; otherwise scaled delta, so slow motion
				// slows the follow.
				float timeDeltaToUse = (usingModifiedTimescale) ? time.unscaledDeltaTime : time.deltaTime;
				positionToSet = Vector3.Lerp( transform.position, this.targetPosition, speed * timeDeltaToUse );

				// Add couch coop zoom
				if( this.target != null && this.target == this.game.couchCoopCameraTarget.transform )
				{
					// Runs only when following the couch co-op target and resizes the camera this
					// frame.
					ApplyCouchCoopZoom();
				}
			}


			// Apply shaking
			if( shake || shakingConstantly )
			{
				float percentageDone;
				
				if( this.shakingConstantly )
				{
					// Constant shake uses a fixed halfway strength: the regular 0.1 offset becomes
					// ±0.05.
					percentageDone = 0.5f;
				}
				else
				{
					// Smooth-step progress from 0 to 1, so the shake fades out as the timer runs.
					percentageDone = this.shakeTimer.PercentageDoneSmoothStep;
				}

				bool usingRegularShakeAmount = (this.shakeAmount == ShakeAmount.Regular);



				// Side-to-side
				float sideToSideMax = (usingRegularShakeAmount) ? ShakeMaxAmount_SideToSide : 0.2f;
				// Example: a regular shake at progress 0.5 offsets each axis by up to ±0.05.
				sideToSideMax = Mathf.Lerp( sideToSideMax, 0f, percentageDone );

				SeedFactory seedFactory = this.game.seedFactory_generic;
				// Draws from the game's generic seed factory, which advances that shared generator
				// each frame.
				positionToSet.x += seedFactory.GetRandomFloat( -sideToSideMax, sideToSideMax );
				positionToSet.y += seedFactory.GetRandomFloat( -sideToSideMax, sideToSideMax );

				// Z-Rotation
				if( this.shakingConstantly == false )
				{
				
					// Rotation applies to timed shakes only; its range shrinks to zero as progress
					// nears 1.
					float rotationMax = (usingRegularShakeAmount) ? ShakeMaxAmount_ZRotation : 2.45f;
					rotationMax = Mathf.Lerp( rotationMax, 0f, percentageDone );
					float rotationValue = seedFactory.GetRandomFloat( -rotationMax, rotationMax );

					transform.localRotation = Quaternion.Euler( 0, 0, rotationValue );
				}



				// Chromatic Aberration
				if( shakeEffect_chromaticAberration )
				{
					// Fades from 0.25 to 0 over the shake.
					float chromaticAberrationIntensity = Mathf.Lerp( ChromaticMaxIntensity, 0, percentageDone );
					postProcessingProfile.SetChromaticIntensity( chromaticAberrationIntensity );
				}

				// Zoom In
				if( shakeEffect_zoomIn )
				{
					// Starts at the closer size and eases back to DefaultSize as progress reaches
					// 1.
					float zoomInVersionOfDefaultSize = (this.deathZoom) ? DeathZoomSize : ZoomedInClosestSize;
					unityCamera.orthographicSize = Mathf.Lerp( zoomInVersionOfDefaultSize, DefaultSize, percentageDone );
				}

				// Constant shake is never ended by the timer, only by StopShakingConstantly.
				if( this.shakingConstantly == false && this.shakeTimer.IsDone )
				{
					ResetShakeStuff();
				}
			}



			// Set Position
			if( usingCutsceneMode )
			{
				// Only update position set during cutscene, if we're doing some shaking, or it's a non-regular shake.
				if( shakingConstantly || shakeAmount != ShakeAmount.Regular )
				{
					// z is forced on every write, so target points with other z values never move
					// the camera in depth.
					positionToSet.z = zPosition;
					transform.position = positionToSet;
				}
			}
			else
			{
				// Don't apply position (for regular, non cutscene mode) while we're checking PreventingMovement system
				if( this.objectsPreventingMovement.Count == 0 )
				{
					positionToSet.z = zPosition;
					transform.position = positionToSet;
				}
			}


			// Apply zooming 
			if( this.isZooming )
			{
				// Smooth-step interpolation between the captured start size and the end size,
				// applied to all cameras.
				float size = 	Mathf.Lerp(
									 zooming_sizeA,
									zooming_sizeB,
								this.zoomTimer.PercentageDoneSmoothStep
								);

				
				SetCameraSize( size );

				if( this.zoomTimer.IsDone )
				{
					this.isZooming = false;
				}
			}
		}
		private void ResetShakeStuff()
		{
			// Clears flags and disables chromatic aberration; the camera size and the last
			// rotation stay as the final shake frame left them.
			this.shake = false;
			this.deathZoom = false;

			this.shakeEffect_chromaticAberration = false;
			this.shakeEffect_zoomIn = false;
			this.shakeAmount = ShakeAmount.Regular;
			this.postProcessingProfile.SetChromaticAberrationEnabled( false );
		}



		private void ApplyCouchCoopZoom()
		{
			// Starting at DefaultSize, widens the view in 0.25 steps until every human player's
			// body pivot passes a 120 margin check, then eases toward that size. Example: if
			// players first fit at default plus 0.5, the loop tries the default, then +0.25, then
			// +0.5. The view never goes below DefaultSize.
			doingCouchCoopZoom = true;
			
			// The size from before this call is the start of the easing; the trial sizes set
			// during the loop are replaced at the end.
			float orthoSizePrev = unityCamera.orthographicSize;
			SetCameraSize( DefaultSize );
			float zoomExtraToApply = 0;
			
			
			//
			// Check to see if any character is out of view. if not, zoom in.
			//
			while( true )
			{
				// Stays true only if each player with a creature passes the margin check at the
				// current trial size.
				bool usRiggedItToWorkForContinuedSRun2E  = true;
			
				// Check all couch players
				foreach( Player player in this.game.activeHumanPlayers )
				{
					Creature creatureToCheck = player.creature;
			
					// Players without a creature don't count toward fitting.
					if( creatureToCheck != null )
					{
						CreatureBody body = creatureToCheck.body;
			
						if( body.IsWithinScreenMargin( 120f, CreatureBodyMarginCheckType.CreatureBodyPivot ) == false )
						{
							usRiggedItToWorkForContinuedSRun2E  = false; // they're not ok?????
							break; // break out of foreach
						}
					}
				}
			
			
				if( usRiggedItToWorkForContinuedSRun2E  == true ) // no more outsiders - crop our screen size to match
				{
					couchCoop_targetOrthoSize = unityCamera.orthographicSize;
			
					// Eases 1.5 × delta of the gap per frame: about 2.4% at 60 fps. The result is
					// set on all cameras.
					float orthoSizerToSet = Mathf.Lerp( orthoSizePrev, couchCoop_targetOrthoSize, 1.5f * time.deltaTime );
					SetCameraSize( orthoSizerToSet );
					
					break; // break out of while logical true
				}
				else // extra outsiders, zoom out more
				{
					// Each failed check widens the trial size by another 0.25 before testing
					// again.
					zoomExtraToApply += 0.25f;
					SetCameraSize( DefaultSize + zoomExtraToApply );
				}
			}
		}
		/// <summary>
		/// Snaps with no easing; does nothing when there is no target.
		/// </summary>
		public void WarpToTarget()
		{
			if( this.target != null )
			{
				Vector3 newPosition = this.target.position;
				
				newPosition.z = zPosition;
				this.transform.position = newPosition;
			}
		}
		/// <summary>
		/// Snaps to the given point with z forced to zPosition.
		/// </summary>
		public void WarpToPosition( Vector3 position )
		{
			position.z = zPosition;
			this.transform.position = position;
		}

		/// <summary>
		/// Sets the position directly and records it as the cutscene base, so cutscene Update holds
		/// there between calls.
		/// </summary>
		public void LerpCameraPosition( Vector2 positionA, Vector2 positionB, float percentageDone )
		{
			Vector2 lerpedPosition = Vector2.Lerp( positionA, positionB, percentageDone );

			transform.position = new Vector3( lerpedPosition.x, lerpedPosition.y, zPosition );

			this.origPositionForShakingConstantly = this.transform.position;
		}
	}
}
