/*
 * Shows one keyboard binding as a menu item and, when confirmed, pushes the shared key-listening
 * game state so the player can press a new key for it. The title, right panel title and
 * right-aligned text all read the binding's main combo. When that combo is null they fall back to
 * a localised "<Unassigned>" marker. The description adds the default binding only when the
 * current binding's name differs from it, and it adds the default alternate binding whenever one
 * exists.
 */
using System.Text;

namespace Tallowmere2{
	public class Action_KeyboardProfile_PromptUserToPressKeyForKeyCodeBinding : Action{
		public KeyCodeBinding keyCodeBinding;

		public Action_KeyboardProfile_PromptUserToPressKeyForKeyCodeBinding( KeyCodeBinding newKeyCodeBinding ){
			keyCodeBinding=newKeyCodeBinding;
		}


		public override string Title=>new StringBuilder( keyCodeBinding.ActionName ).Add( game.CurrentLanguage.colon ).ToString();
		/// <summary>
		/// The right panel title is the menu title plus the current combo name (or
		/// "&lt;Unassigned&gt;"), wrapped white; the menu list instead shows the same name on the
		/// right, in yellow or grey.
		/// </summary>
		public override string RightPanelTitle=>new StringBuilder( Title ).Add( " ").Add( ( keyCodeBinding.mainKeyCodeCombo==null ? new StringBuilder( "<" ).Add( GetString("COMMON_Unassigned") ).Add( ">" ).ToString() : keyCodeBinding.mainKeyCodeCombo.GetLocalisedName( doWrapping:false ) ).WrapAsWhite() ).ToString();
		public override bool UsesRightAlignedText=>true;
		public override string RightAlignedText{
			get{
				if( keyCodeBinding.mainKeyCodeCombo==null ){
					return CanvasMenu.WrapStringAsGrey( new StringBuilder( "<" ).Add( GetString("COMMON_Unassigned") ).Add( ">" ).ToString() );
				}else{
					return CanvasMenu.WrapStringAsYellow( keyCodeBinding.mainKeyCodeCombo.GetLocalisedName( doWrapping:false ) );
				}
			}
		}

		public override string Description{
			get{
				var sb=new StringBuilder( keyCodeBinding.ActionDescription );
				
				// Show "default"
				{
					bool _doWrapping=false;
					// Both names are built without wrapping so colour markup can't make equal
					// bindings compare as different; the default binding's main combo is read with
					// no null check, so it must be set.
					var defaultBinding=keyCodeBinding.DefaultKeyCodeBinding.mainKeyCodeCombo.GetLocalisedName( doWrapping:_doWrapping );
					// A cleared binding yields null here, which differs from any non-null default
					// name, so clearing a binding makes the default line appear.
					var currentBinding=keyCodeBinding.mainKeyCodeCombo==null ? null : keyCodeBinding.mainKeyCodeCombo.GetLocalisedName( doWrapping:_doWrapping );

					if( currentBinding!=defaultBinding ){ // i.e. Show "default" if the player has changed this binding from default.
						sb.AddDoubleNewLine();
						sb.Add( CanvasMenu.WrapStringAsGrey( new StringBuilder( GetString("COMMON_Default") ).AddColonAndSpace().Add(defaultBinding).ToString() ) );
					}
				}

				// Show "alt"
				if( keyCodeBinding.DefaultKeyCodeBinding.altKeyCodeCombo!=null ){
					// The alternate shown comes from the default binding, not the player's current
					// one, so it is listed even when the main binding is unchanged.
					bool _doWrapping=false;
					var altBinding=keyCodeBinding.DefaultKeyCodeBinding.altKeyCodeCombo.GetLocalisedName( doWrapping:_doWrapping );
					
					sb.AddDoubleNewLine();
					sb.Add( CanvasMenu.WrapStringAsGrey( new StringBuilder( GetString("COMMON_AdditionalBinding") ).AddColonAndSpace().Add(altBinding).ToString() ) );
				}
				return sb.ToString();
			}
		}

		public override string ConfirmText=>new StringBuilder( GetString("COMMON_Edit") ).AddThreeDots().ToString();

		
		public override void ExecuteAction(){
			// if the current state is an alert then it could be a multi-conflict alert.  Don't add a new state to the stack on top of that..
			if( alertBox.State==AlertBoxState.Hidden ){
				// The state comes from db as one shared instance, so each confirm overwrites its
				// keyCodeBinding with this binding before pushing it onto the stack.
				var state=db.gameState_listeningForKeyCode;
				state.keyCodeBinding=keyCodeBinding;
				state.AddToStack();			
			}
		}
	}
}
