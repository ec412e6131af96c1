/*
 * Places and sizes a tooltip bubble. SetTooltipText writes the text. When a top-right corner point
 * is set, it lets the width grow to the text's preferred size and forces a layout pass. If the
 * corner then passes maxWidthPoint, it switches to the width-limited layout element.
 * SetTooltipTextForInteractable builds the creature's action text, updates the fake button, then
 * calls SetTooltipText. MoveToWorldPoint moves the point to a floored screen position, and
 * ShowTooltipIfNeeded activates the tooltip, optionally fixing its minimum width after a layout
 * pass.
 */
using System.Text;

using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class Tooltip : TallowBehaviour
	{
		[Header( "Tooltip" )]
		
		public bool usesTitle;
		
		public RectTransform point;		// the point of the tooltip - the other sizes vary based on the size of the text
		
		[SerializeField] private Text hiddenText;
		[SerializeField] private Text visibleText;
		
		[SerializeField] private ContentSizeFitter contentSizeFitter;
		[SerializeField] private LayoutElement layoutElement;
		
		[SerializeField] private Transform maxWidthPoint;
		
		[Header( "Scaler" )]
		
		public Scaler scaler;
		public bool updateLayoutElementMinWidth;
		public RectTransform hiddenTextRectTransform;
		
		[Header( "Fake Button" )]
		
		public Button fakeButton;
		
		[Header( "Max Width: Top Right Corner Point" )]
		
		[SerializeField]
		private Transform topRightCornerPoint;

		#region Support for DungeonRoomCouchCoopInteractable rotation
		public void InitForCouchCoopInteractable()
		{
			Vector2 newEdgeAnchors = new Vector2( 0f, 0.5f );
			hiddenTextRectTransform.anchorMin = newEdgeAnchors;
			hiddenTextRectTransform.anchorMax = newEdgeAnchors;
			hiddenTextRectTransform.anchoredPosition = new Vector3( 30f, -10f );
			hiddenTextRectTransform.pivot = Vector2.zero;
		}
		#endregion

		public void SetTooltipText( string mainString )
		{
			bool hasTopRightCornerPoint = topRightCornerPoint;

			if ( hasTopRightCornerPoint )
			{
				layoutElement.enabled = false;
				contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.PreferredSize;
			}
			
			if ( usesTitle && fakeButton )
			{
				// With a title, the hidden text holds the main string plus the fake button's label
				// on a new line, while the visible text holds only the main string.
				hiddenText.text = New.StringBuilder( mainString ).AddNewLine().Add( fakeButton.VisibleText ).ToString();
			}
			else
			{
				hiddenText.text = mainString;
			}
			
			visibleText.text = mainString;

			if ( hasTopRightCornerPoint )
			{
				// The layout must be rebuilt before the corner's position is read, or the old size
				// would be compared.
				Canvas.ForceUpdateCanvases();

				if ( topRightCornerPoint.position.x > maxWidthPoint.position.x )
				{
					layoutElement.enabled = true;
					contentSizeFitter.horizontalFit = ContentSizeFitter.FitMode.MinSize;
				}
			}
		}

		public void SetTooltipTextForInteractable( Creature creature )
		{
			Interactable interactable = creature.body.currentInteractable;

			string actionString
				= new StringBuilder().AppendWithSize( interactable.GetActionStringForCreature( creature ), 16 ).ToString();

			InputAction action = creature.player.interact;
			
			fakeButton.UpdateButton( creature.player, action, actionString, null );
			
			SetTooltipText( actionString );
		}
		
		// Controls where to move the tooltip to
		public void MoveToWorldPoint( Vector2 worldPoint )
		{
			Vector2 screenPosition = game.MainUnityCamera.WorldToScreenPoint( worldPoint );
			
			// Flooring snaps to whole pixels; for example, 120.7 becomes 120.
			screenPosition.x = Mathf.Floor( screenPosition.x );
			screenPosition.y = Mathf.Floor( screenPosition.y );
			
			point.anchoredPosition = screenPosition;
		}

		public void ShowTooltipIfNeeded()
		{
			if ( scaler && !gameObject.activeSelf )
			{
				// Scaling starts only when the tooltip appears from inactive, not on repeated
				// calls while it is shown.
				scaler.BeginScaling();
			}

			if ( !gameObject.activeSelf && updateLayoutElementMinWidth )
			{
				// The minimum width drops to 1 before activation so the forced layout measures the
				// text itself. It is then set to that width plus 1.
				layoutElement.minWidth = 1f;
				
				SetActiveIfNeeded();
				
				Canvas.ForceUpdateCanvases();
			
				layoutElement.minWidth = hiddenTextRectTransform.sizeDelta.x + 1f;
			}
			else
			{
				SetActiveIfNeeded();
			}
		}
	}
}
