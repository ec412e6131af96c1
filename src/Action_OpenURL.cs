/*
 * Menu item that shows localised text about a web address and opens it in the system browser when
 * confirmed. Optional public overrides can replace the title, right panel title and description.
 * Without a URL it shows no confirm button and does nothing when executed.
 */
using StringBuilder=global::System.Text.StringBuilder;
using UnityEngine;

namespace Tallowmere2{
	public class Action_OpenURL : Action{
		string url;
		LanguageString languageString_title;
		LanguageString languageString_description;
		LanguageString languageString_action;
		Sprite sprite_afterDescription;

		/// <summary>
		/// Each override is used only when it has length; null or empty falls back to the localised
		/// text.
		/// </summary>
		public string titleOverride;
		public string rightPanelTitleOverride;
		public string descriptionOverride;

	 	public Action_OpenURL( string newUrl, LanguageString newLanguageString_title, LanguageString newLanguageString_description, LanguageString newLanguageString_action, Sprite newSprite_afterDescription ){
			url=newUrl;
			languageString_title=newLanguageString_title;
			languageString_description=newLanguageString_description;
			languageString_action=newLanguageString_action;
			sprite_afterDescription=newSprite_afterDescription;
		}

		public override string Title{get{
			if( !titleOverride.HasLength() )return languageString_title.LocalisedString;
			return titleOverride;
		}}

		public override string RightPanelTitle{get{
			// This falls back to Title, so a titleOverride also appears here unless
			// rightPanelTitleOverride is set.
			if( !rightPanelTitleOverride.HasLength() )return Title;
			return rightPanelTitleOverride;
		}}

		public override string Description{get{
			if( descriptionOverride.HasLength() ){
				return descriptionOverride;
			}else{
				return new StringBuilder(languageString_description.LocalisedString).AddDoubleNewLine().Add( url.WrapAsBlue() ).ToString().Replace("https://","");
			}
		}}
		public override Sprite SpriteForLogoAfterRightDescription=>sprite_afterDescription;

		public override byte TotalConfirmButtonsToShow{get{
			// With no URL, zero confirm buttons show, and ExecuteAction repeats the same check.
			if( !url.HasLength() )return 0;
			return 1;
		}}

		public override string ConfirmText{get{
			var sb=new StringBuilder( languageString_action.LocalisedString );

			// Touchscreens get the external-link glyph from ConfirmButtonTouchscreenGlyphProfile
			// instead of the text arrow.
			if( !game.systemPlayer.InputDevice.usesTouchscreen ){
				// Assumes what we're opening is a website ( diagonal arrow up-right symbol, HTML code 0x21D7 )
				sb.Add( " ⇗" );
			}

			return sb.ToString();
		}}

		public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile=>db.glyphProfile_touchscreenExternal;

		public override void ExecuteAction(){
			if( url.HasLength() ){
				Application.OpenURL( url );
			}
		}
	}
}
