/*
 * Menu item for editing a CustomString through the game's input prompt. The title shows the
 * current value, or a grey "none" marker when it is empty. Description and confirm text can be
 * replaced by the optional actionOnConfirm, and that action is handed to the prompt along with the
 * string and label. The string and input label are private serialized fields exposed only through
 * the read-only overrides.
 */
using StringBuilder=global::System.Text.StringBuilder;
using UnityEngine;

namespace Tallowmere2{
	public class Action_PromptPlayerToEditCustomString : Action{
		public LanguageString confirmTextLanguageString;
		public LanguageString customNoneLanguageString;
		[SerializeField] CustomString customString;
		[SerializeField] LanguageString inputBoxLabelLanguageString;
		public LanguageString menuItemLabelLanguageString;
		
		public Action actionOnConfirm;
		
		public override CustomString CustomString=>customString;
		public override LanguageString InputBoxLabelLanguageString=>inputBoxLabelLanguageString;

		/// <summary>
		/// actionOnConfirm is optional; when null, the description and confirm text come from this
		/// item's own strings.
		/// </summary>
		public Action_PromptPlayerToEditCustomString( CustomString newCustomString, LanguageString newInputBoxLabelLanguageString, LanguageString newConfirmTextLanguageString, LanguageString newMenuItemLabelLanguageString, Action newActionOnConfirm=null ){
			customString=newCustomString;
			inputBoxLabelLanguageString=newInputBoxLabelLanguageString;
			confirmTextLanguageString=newConfirmTextLanguageString;
			menuItemLabelLanguageString=newMenuItemLabelLanguageString;

			actionOnConfirm=newActionOnConfirm;			
		}

		public override string Title{get{
			return GetTitle( isForRightPanelTitle:false );
		}}

		public override string RightPanelTitle{get{
			return GetTitle( isForRightPanelTitle:true );
		}}

		/// <summary>
		/// Three cases: a non-empty display string is shown coloured; otherwise the custom none
		/// text is shown in grey angle brackets if it is set; otherwise the game's shared grey none
		/// string is used.
		/// </summary>
		string GetTitle( bool isForRightPanelTitle ){
			var sb=new StringBuilder( menuItemLabelLanguageString.LocalisedString ).AddColonAndSpace();

			var theString=customString.StringToDisplay;
			if( theString.HasLength() ){
				// The right panel title shows the value in white, and the menu list shows it in
				// yellow.
				if( isForRightPanelTitle ){
					sb.Add( theString.WrapAsWhite() );
				}else{
					sb.Add( theString.WrapAsYellow() );
				}
			}else if( customNoneLanguageString ){
				var greyNone=new StringBuilder( "<" ).Add( customNoneLanguageString.LocalisedString ).Add( ">" );
				sb.Add( CanvasMenu.WrapStringAsGrey( greyNone.ToString() ) );
			}else{
				sb.Add( Game.GreyNoneString );
			}
			return sb.ToString();
		}

		public override string Description{get{
			
			// The ?. and ==true combination makes both a null action and empty prompt text fall
			// through to the built description.
			if( actionOnConfirm?.DescriptionForInputPrompt.HasLength()==true ){
				return actionOnConfirm.DescriptionForInputPrompt;
			}
			
			var sb=new StringBuilder( customString.languageString_header.LocalisedString ).Add( ":\n\n" );
			// Emptiness is tested on the raw theString here, while GetTitle tests StringToDisplay,
			// and the text shown here is StringToDisplay.
			if( customString.theString.HasLength() ){
				sb.Add( CanvasMenu.WrapStringAsLargeAndYellow( customString.StringToDisplay ) );
			}else{
				var greyNone=new StringBuilder();
				// Without a custom none string, the generic localised "None" is used, again in
				// large grey angle brackets.
				if( customNoneLanguageString ){
					greyNone.Add( "<" ).Add( customNoneLanguageString.LocalisedString ).Add( ">" );
					sb.Add( CanvasMenu.WrapStringAsLargeAndGrey( greyNone.ToString() ) );
				}else{
					greyNone.Add( "<" ).Add( GetString("COMMON_None") ).Add( ">" );
					sb.Add( CanvasMenu.WrapStringAsLargeAndGrey( greyNone.ToString() ) );
				}
			}
			return sb.ToString();
		}}
		public override string ConfirmText{get{
			// A null action gives a null customConfirmText, which fails the length check and falls
			// back to the constructor's confirm text.
			var customConfirmText=actionOnConfirm?.ConfirmTextForInputPrompt;
			if( !customConfirmText.HasLength() ){
				return confirmTextLanguageString.LocalisedString;
			}
			return customConfirmText;
		}}

		public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile=>db.glyphProfile_touchscreenCog;

		public override void ExecuteAction(){
			game.inputPrompt.ShowPromptForCustomString( customString, inputBoxLabelLanguageString, actionOnConfirm, "" );
		}
	}
}
