/*
 * A UI button that writes its label for the current input device, tracks the mouse cursor and
 * changes its look while hovered. UpdateButton dims the button according to the given action, then
 * builds the label. Keyboard devices get the wrapped key name joined to the text, and glyph
 * devices get a sprite plus leading spaces sized to the glyph. MouseIsOverButton tests the cursor
 * and passes the result to SetCursorIsOverButton, which applies the hover colour, indent and scale
 * only when IsClickable; ResetToDefaultAppearance undoes them. LateUpdate separately shows the
 * hover glow that Start creates.
 */
using System.Text;

using UnityEngine;
using UnityEngine.UI;

using Debug = UnityEngine.Debug;

namespace Tallowmere2
{
	public class Button : TallowBehaviour
	{
		[Header( "Button" )]

		public ButtonColorProfile colorProfile;

		public RectTransform rectTransform;
		
		/// <summary>
		/// Primary makes UpdateButton use DimConfirmButton; any other value uses
		/// DimConfirmButton_Secondary.
		/// </summary>
		public ButtonIndex index;
		public LanguageString languageString;

		public Transform container;
		
		[SerializeField]
		private Text textComponent;
		
		// Used for dialog boxes, where the RectTransform for mouse-checking is different from the Text component
		public RectTransform rectTransformToUseForMouseChecking;

		public Action action;
		
		public CanvasGroup canvasGroup;
		
		[Header( "Pop-up Message" )]
		
		public ButtonPopUpMessage popUpMessage;
		
		[Header( "Feedback Icon" )]
		
		public Image feedbackIcon;
		
		public Image burlapBackground;
		
		[Header( "Bools" )]
		
		public bool isOnlyForHumanPlayers;
		public bool forceAltKeyCode;
		public bool isForAlertBox;

		
		[Header( "Game States that Prohibit Pressing" )]

		public GameState[] gameStatesThatProhibitPressing;
		
		[Header( "Padlock" )]
		
		public Image padlock;

		[Header( "Mini Pause Menu Stuff" )]

		public GameObject effectsContainer;

		public AnchoredPositionLerper[] effectLerpers;

		[Header( "Title Screen Stuff" )]

		public Scaler selectedScaler;

		public Scaler textScaler;
		
		public AnchoredPositionLerper textPositionLerper;
		
		public Image borderImage;
		
		public Color borderColor_off;
		public Color borderColor_on;

		[Header( "Touch Area" )]

		public bool useTouchAreaForCursorChecking;
		public TouchArea touchArea;

		[Header( "Side Bindings" )]
		
		public Image[] sideBindings;
		
		[Header( "Refresh Button" )]
		
		public bool isRefreshButton;
		
		[Header( "Hover Image" )]
		
		public Image backgroundImage;
		public Color normalBackgroundColor;

		public Color hoveredBackgroundColor;

		/// <summary>
		/// Container scale while hovered and clickable; refresh buttons keep RefreshButtonScale
		/// instead.
		/// </summary>
		public Vector3 largeScale;
		
		public Image hoveredGlowImage;

		[Header( "On Press Indent" )]

		public RectTransform indentContainer;

		/// <summary>
		/// Used as the indent container's anchored position while hovered and clickable, and set
		/// back to zero by ResetToDefaultAppearance.
		/// </summary>
		public Vector2 indentSize;

		[Header( "Glyph" )]

		public Image glyphImage;
		
		public RectTransform glyphRectTransform;

		[Header( "Touchscreen Button Info" )]

		public bool onlyShowForTouchscreen;
		
		public bool isBackButton;
		public bool isConfirmButton;
		public bool isPlusButton;
		public bool isCloseButton;
		public bool isReloadButton;
		
		[Header( "Bools" )]
		
		[SerializeField]
		private bool isHovered;
		
		[Header( "Assigned @ Runtime" )]

		private bool glyphHasBeenResized;

		[Header( "Mouse Hover Glow Stuff - Assigned @ Runtime" )]

		public MouseHoverGlowImage mouseHoverGlow;


		public bool IsHovered => isHovered;

		/// <summary>
		/// Changes only the width of sizeDelta and writes it back only when it differs, so the
		/// height is kept.
		/// </summary>
		public void SetWidth( float newWidth )
		{
			// Looks up the RectTransform on first use when it is not assigned.
			if ( !rectTransform )
			{
				rectTransform = GetComponent<RectTransform>();
			}

			Vector2 anchoredPosition = rectTransform.sizeDelta;

			if ( anchoredPosition.x != newWidth )
			{
				anchoredPosition.x = newWidth;
				rectTransform.sizeDelta = anchoredPosition;
			}
		}

		private Vector3 RefreshButtonScale => new Vector3( 0.85f, 0.85f, 0.85f );

		private void Awake()
		{
			// Sets the normal colour, hides the glow, zeroes the indent and sets the base scale
			// before the first frame.
			ResetToDefaultAppearance();

			if ( colorProfile )
			{
				foreach ( Image sideBinding in sideBindings )
				{
					sideBinding.color = colorProfile.bindingColor;
				}
			}
			
			if ( hoveredGlowImage )
			{
				hoveredGlowImage.SetInactiveIfNeeded();
			}

			if ( isRefreshButton )
			{
				// Refresh buttons use 0.85 scale here and in the hover and reset paths.
				container.localScale = RefreshButtonScale;
			}
		
			ResizeGlyph();
		}

		private void Start()
		{
			// Create a new Mouse Hover Glow Image
			
			if ( !mouseHoverGlow )
			{
				mouseHoverGlow = Instantiate( db.buttonMouseHoverGlowPrefab, transform );

				// Feedback buttons put the glow at sibling index 5 with white at 0.0784 alpha.
				// Other buttons put it first among the siblings, so it is drawn behind them.
				if ( gameObject.CompareTag( "FeedbackButton" ) )
				{
					mouseHoverGlow.transform.SetSiblingIndex( 5 );
					mouseHoverGlow.GetComponent<Image>().color = new Color( 1f, 1f, 1f, 0.0784f );
				}
				else
				{
					mouseHoverGlow.transform.SetAsFirstSibling();
				}
			}
		}

		void OnDisable()
		{
			if ( popUpMessage )
			{
				// Hides any pop-up message so it is not left showing when the button comes back.
				popUpMessage.HideMessageImmediately();
			}
		}

		void ResizeGlyph()
		{
			if ( !glyphHasBeenResized )
			{
				glyphHasBeenResized = true;
				
				if ( !glyphRectTransform && glyphImage )
				{
					glyphRectTransform = glyphImage.GetComponent<RectTransform>();
				}

				if ( glyphRectTransform )
				{
					// The glyph is forced to 33 by 33.
					glyphRectTransform.sizeDelta = new Vector2( 33f, 33f );
				}
			}
		}

		void Dim( bool doDim )
		{
			// Dimmed buttons use 0.4 alpha. IsClickable needs alpha of exactly 1, so a dimmed
			// button cannot be pressed.
			canvasGroup.alpha = doDim ? 0.4f : 1f;
		}

		public void DimAsLocked()
		{
			Dim( true );
		}

		public string VisibleText => textComponent.text;

		public void UpdateButton( Player player, InputAction inputAction, string stringToDisplay, Action action = null )
		{
			// Controls canvasGroup strength based on the activation status of the button

			if ( canvasGroup )
			{
				// With no action the button is shown at full strength.
				if ( action == null )
				{
					Dim( false );
				}
				else
				{
					// Second version (the else-if) was created to make confirming save file deletion easier
					if ( index == ButtonIndex.Primary )
					{
						Dim( action.DimConfirmButton );
					}
					else
					{
						Dim( action.DimConfirmButton_Secondary );
					}
				}
			}
			
			SetActiveIfNeeded();
			
			InputDevice inDev =player.InputDevice;

			// Falls back to the platform's default keyboard device prefab when the player has
			// none.
			if ( !inDev )
			{
				inDev = platform.defaultInputDevicePrefab_keyboard;
			}

			if ( inDev )
			{
				// Keyboard devices put the wrapped key name before the text, so a key named X with
				// "Jump" gives the wrapped X, a space, then "Jump". A lone ▶ instead goes after
				// the text, giving "Next", a space, then the wrapped ▶.
				if ( inDev.usesKeyboardKeys )
				{
					StringBuilder sb = new StringBuilder();
					
					bool appendTextAfterKeyboardText = true;
					
					if ( inputAction )
					{
						string combinedKeyboardName
							= ( forceAltKeyCode
							   ? inputAction.AltKeyCodeCombo
							   : inputAction.MainKeyCodeCombo ).GetLocalisedName( true );
							
						// a solo right arrow will be used in specific circumstances. Such as when scrolling
						if ( combinedKeyboardName == "▶" )
						{
							appendTextAfterKeyboardText = false;
							
							sb.Add( " " ).Add( CanvasMenu.WrapStringWithKeyboardBrackets( combinedKeyboardName ) );
						}
						else
						{
							sb.Add( CanvasMenu.WrapStringWithKeyboardBrackets( combinedKeyboardName ) ).Add( " " );
						}
					}

					if ( appendTextAfterKeyboardText )
					{
						sb.Add( stringToDisplay );
					}
					else
					{
						// Inserting at index 0 puts the text ahead of the space and the wrapped
						// arrow already in the builder.
						sb.Insert( 0, stringToDisplay );
					}

					SetText( sb.ToString() );
					
					return;
				}

				if ( inDev.usesGlyphs )
				{
					// This code is repeatedly used between here and Dialog_Message.UpdateButton
					if ( inputAction )
					{
						InputDeviceButton inDevButton = inputAction.MainControllerButton;
						InputDeviceGlyphProfile profile = inDevButton.glyphProfile;

						// Without a glyph profile it logs an error and returns, leaving the label
						// as it was.
						if ( !profile )
						{
							Debug.LogError( "ERROR: inputDeviceButton " + inDevButton.gameObject.name +
							                " does not have a glyphProfile", inDevButton );
							return;
						}

						SetGlyphAndText( profile, stringToDisplay );
					}
					else
					{
						// With no input action the label is plain text, and SetText hides the
						// glyph.
						SetText( stringToDisplay );
					}

					return;
				}
			}
			else
			{
				Debug.LogWarning( "WARNING: player.InputDevice is null" );
			}
		}

		public void SetGlyph_Simple( InputDeviceGlyphProfile glyphProfile )
		{
			glyphImage.sprite = glyphProfile.sprite;
		}

		private void SetGlyphAndText( InputDeviceGlyphProfile glyphProfile, string text )
		{
			// A visible padlock takes the glyph's place, and leading spaces are added only when
			// the glyph image is active.
			if ( padlock && padlock.gameObject.activeSelf )
			{
				glyphImage.SetInactiveIfNeeded();
			}
			else
			{
				glyphImage.sprite = glyphProfile.sprite;
				glyphImage.SetActiveIfNeeded();
			}

			StringBuilder sb = new StringBuilder();

			if ( glyphImage.gameObject.activeSelf )
			{
				byte spaces = glyphProfile.spaces;

				if ( glyphRectTransform != game.defaultButtonGlyphRectTransform )
				{
					ResizeGlyph();

					float sizeRatio;

					if ( isForAlertBox )
					{
						sizeRatio = 1f;
					}
					else
					{
						sizeRatio = glyphRectTransform.sizeDelta.x / game.DefaultButtonGlyphSize;
					}

					// The profile's space count is scaled by glyph width over the default size and
					// rounded up. For example, 4 spaces with width 33 and default 22 gives ceil(6)
					// = 6, and the subtraction below leaves 4. Alert boxes use ratio 1.
					spaces = (byte) Mathf.Ceil( glyphProfile.spaces * sizeRatio );
				}

				spaces -= 2;

				for ( byte a = 0; a < spaces; a++ )
				{
					sb.Add( " " );
				}
			}

			textComponent.text = sb.Add( text ).ToString();
		}

		public void SetText( string text )
		{
			// Hides the glyph so plain text does not sit beside an old sprite.
			if ( glyphImage )
			{
				glyphImage.SetInactiveIfNeeded();
			}
			
			textComponent.text = text;
		}

		public void SetTextFromActionTitle()
		{
			SetText( action.Title );
		}

		public void ReloadText()
		{
			// Does nothing when no LanguageString is assigned.
			if ( languageString )
			{
				textComponent.text = languageString.LocalisedString;
			}
		}

		/// <summary>
		/// Undoes everything SetCursorIsOverButton applies on hover: background colour, glow,
		/// indent and scale.
		/// </summary>
		public void ResetToDefaultAppearance()
		{
			if ( backgroundImage )
			{
				backgroundImage.color = normalBackgroundColor;
			}
			
			if ( hoveredGlowImage )
			{
				hoveredGlowImage.SetInactiveIfNeeded();
			}

			if ( indentContainer )
			{
				indentContainer.anchoredPosition = Vector2.zero;
			}

			if ( container )
			{
				container.localScale = isRefreshButton ? RefreshButtonScale : Vector3.one;
			}
		}

		/// <summary>
		/// Tests the cursor without the hover-glow fallback and updates the hover state as a side
		/// effect. The returned isHovered equals that test's result.
		/// </summary>
		public bool MouseIsOverButton
		{
			get
			{
				bool useMouseHoverGlowImage = false;
				
				bool mouseIsOverButton = MouseIsOverThis( useMouseHoverGlowImage );

				SetCursorIsOverButton( mouseIsOverButton );
				
				return isHovered;
			}
		}

		/// <summary>
		/// Checks in order. A hidden cursor gives false. Next come the touch area's corners,
		/// projected through the HUD camera, then the explicit RectTransform. The glow's corners
		/// are used only when requested; anything else gives false.
		/// </summary>
		private bool MouseIsOverThis( bool useMouseHoverGlowImage )
		{
			Mouse mouse = device.mouse;

			if ( !mouse.IsVisible )
				return false;
			
			if ( useTouchAreaForCursorChecking )
			{
				Camera cam = game.hudCamera;

				Vector2 bottomLeftPointCoordinates = cam.WorldToScreenPoint( touchArea.bottomLeftPoint.position );
				Vector2 topRightPointCoordinates = cam.WorldToScreenPoint( touchArea.topRightPoint.position );

				return mouse.position.IsInsideVectors( bottomLeftPointCoordinates, topRightPointCoordinates );
			}

			if ( rectTransformToUseForMouseChecking )
			{
				return Game.MouseIsOverRectTransform( rectTransformToUseForMouseChecking );
			}

			if ( useMouseHoverGlowImage )
			{
				Camera cam = game.hudCamera;

				Vector2 bottomLeftPointCoordinates = cam.WorldToScreenPoint( mouseHoverGlow.bottomLeftPoint.position );
				Vector2 topRightPointCoordinates = cam.WorldToScreenPoint( mouseHoverGlow.topRightPoint.position );

				return mouse.position.IsInsideVectors( bottomLeftPointCoordinates, topRightPointCoordinates );
			}

			return false;
		}

		/// <summary>
		/// False while any prohibiting state is on the stack or the cutscene is fading to black.
		/// Otherwise it is true without a canvas group, and true with one only at alpha exactly 1.
		/// </summary>
		public bool IsClickable
		{
			get
			{
				foreach ( GameState gameState in gameStatesThatProhibitPressing )
				{
					if ( gameState.IsOnStack )
					{
						return false;
					}
				}

				if ( game.cutscene.IsFadingToBlack )
				{
					return false;
				}
				
				if ( !canvasGroup )
				{
					return true;
				}

				return canvasGroup.alpha == 1f;
			}
		}
		
		/// <summary>
		/// The hover look is applied only when clickable. On leaving, the defaults come back only
		/// if the button was hovered before, so repeated false calls change nothing.
		/// </summary>
		public void SetCursorIsOverButton( bool cursorIsOver )
		{
			bool prevValue = isHovered;

			isHovered = cursorIsOver;

			if ( isHovered )
			{
				if ( IsClickable )
				{
					if ( backgroundImage )
					{
						backgroundImage.color = hoveredBackgroundColor;
					}

					if ( hoveredGlowImage )
					{
						hoveredGlowImage.SetActiveIfNeeded();
					}

					if ( indentContainer )
					{
						indentContainer.anchoredPosition = indentSize;
					}

					if ( container )
					{
						container.localScale = isRefreshButton ? RefreshButtonScale : largeScale;
					}
				}
			}
			else
			{
				if ( prevValue )
				{
					ResetToDefaultAppearance();
				}
			}
		}

		/// <summary>
		/// Unlike MouseIsOverButton, this uses the glow's corners as a fallback, so the glow can
		/// show while isHovered stays false.
		/// </summary>
		private void LateUpdate()
		{
			bool useMouseHoverGlowImage = true;
			
			bool showMouseHoverGlow = IsClickable && MouseIsOverThis(useMouseHoverGlowImage);
			
			mouseHoverGlow.SetActiveAsNeeded( showMouseHoverGlow );
		}
	}
}
