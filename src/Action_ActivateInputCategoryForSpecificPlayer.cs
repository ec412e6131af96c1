/*
 * A menu action that opens the per-player input settings category for one couch co-op player.
 * Running it points the shared game category at that player, marks the category dirty if the
 * player changed, and then asks the menu canvas to show it.
 */
using System;
using Object = UnityEngine.Object;
using InControl;
using UnityEngine;
using System.Text;
using UnityEngine.SceneManagement;
using Assert = UnityEngine.Assertions.Assert;

namespace Tallowmere2
{
  public class Action_ActivateInputCategoryForSpecificPlayer : Action
  {
    Player player;
    public Action_ActivateInputCategoryForSpecificPlayer( Player newPlayer ) : base()
    {
      player = newPlayer;
    }
    public override string Title
    {
      // Builds the right panel title followed by three dots, giving the player's default couch
      // co-op name plus "...".
      get { return New.StringBuilder( RightPanelTitle ).AddThreeDots().ToString(); }
    }
    public override string RightPanelTitle
    {
      get { return player.DefaultNameForCouchCoop; }
    }
    public override string Description
    {
      get
      {
        // Swaps the [player_name] placeholder in the localized text for the player's current name.
        return New.StringBuilder( GetString( "Option_ConfigureOptionsForPlayerX" ) )
          .Replace( "[player_name]", player.Name ).ToString();
      }
    }
    public override string ConfirmText
    {
      get { return String.ConfigureWithThreeDots; }
    }
    public override InputDeviceGlyphProfile ConfirmButtonTouchscreenGlyphProfile
    {
      get { return db.glyphProfile_touchscreenCog; }
    }
    public override void ExecuteAction()
    {
      bool shouldUpdateRightPanel = false;
      var category_inputForSpecificPlayer = game.category_inputForSpecificPlayer;
      // The category is reassigned and flagged dirty only for a different player. Choosing the
      // same player again leaves it untouched and skips the right-panel refresh.
      if ( category_inputForSpecificPlayer.player != player )
      {
        category_inputForSpecificPlayer.player = player;
        category_inputForSpecificPlayer.isDirty = true;
        shouldUpdateRightPanel = true;
      }
      // This check runs after the assignment. A null player is still stored in the category and
      // marked dirty, but the menu is left unchanged.
      if ( !player )
      {
        Debug.LogWarning( "WARNING: " +
          nameof( Action_ActivateInputCategoryForSpecificPlayer ) +
          ": player is null." );
        return;
      }
      canvasMenu.SetCategoryAndUpdateAppearance(
        category_inputForSpecificPlayer,
        shouldUpdateRightPanel
      );
    }
  }
}
