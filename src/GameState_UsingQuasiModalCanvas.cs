using UnityEngine;

namespace Tallowmere2
{
/// <summary>
/// Only one of the statue, weapon rack or mirror is expected to be set; the camera and exit logic
/// check them in that order.
/// </summary>
public class GameState_UsingQuasiModalCanvas:GameState {// this gamestate is used for statues, the weapon rack
	//the player field is only valid/safe within GameState_UsingQuasiModalCanvas methods
	[Header("Assigned @ Runtime")]
	[SerializeField]Player player;
	[SerializeField]DemonStatue demonStatue;
	[SerializeField]WeaponRack weaponRack;
	[SerializeField]MagicMirror magicMirror;
	public Player Player=>player;
	public DemonStatue DemonStatue=>demonStatue;
	public WeaponRack WeaponRack=>weaponRack;
	public MagicMirror MagicMirror=>magicMirror;
	public Transform TransformForGameCamera
	{
		get
		{
			if(demonStatue)
			{
				return demonStatue.transform;
			}
			else if(weaponRack)
			{
				return weaponRack.transform;
			}
			else if(magicMirror)
			{
				return magicMirror.transform;
			}
			// Reached when none of the three objects is set.
			Debug.LogError("ERROR: GameState_UsingQuasiModalCanvas.TransformForGameCamera needs a case here");
			return null;
		}
	}
	public void SetQuasiModalVars(Player newPlayer,DemonStatue newDemonStatue,WeaponRack newWeaponRack,MagicMirror newMagicMirror)//the player field is only valid/safe within quasimodal methods
	{
		player=newPlayer;
		demonStatue=newDemonStatue;
		weaponRack=newWeaponRack;
		magicMirror=newMagicMirror;
	}
	public override bool InputIsAllowedFromPlayer(Player newPlayer)
	{
		// Only the player who opened the canvas can send input.
		return player==newPlayer;
	}

	///This is a custom variable because I want this setting to only apply to game states added onto the stack, not the main stack game state;
	/// other methods in the GameState scripts have been designed such that they can allow the derived class to impact other type of actions;
	///this variable doesn't have any other systemic concepts attached to it; it is literally a strange variable devoted to a strange concept
	public override bool OnlyAllowInputFromQuasiModalCanvas => true;

	/// <summary>
	/// The camera may move exactly when the game is paused.
	/// </summary>
	public override bool AllowCameraMovementDuringPause=>PauseGameIfPlayingOffline;
	public override bool PauseGameIfPlayingOffline
	{
		get
		{
			// Pausing only happens offline, with more than one human player, outside room zero.
			if(device.IsOnline) return false;
			if(game.TotalHumanPlayers==1) return false;
			// The null-conditional makes a missing game struct compare unequal to zero, so it
			// doesn't block the pause.
			if(game.currentGameStruct?.CurrentDungeonRoomStruct.RoomNumber==0) return false;//make it so the game can't be paused while you are in the tutorial room
			return true;
		}
	}

	public override void OnAddedToStack()
	{
		GameCamera gameCamera=game.gameCamera;
		gameCamera.mode=GameCameraMode.UsingQuasiModalCanvas;
		Creature creature=player.creature;
		gameCamera.SetTarget(creature.body.centerPoint,creature);
	}
	public override void OnRemovedFromStack()
	{
		GameCamera gameCamera=game.gameCamera;
		// Mode is reset only if nothing else has changed it meanwhile.
		if(gameCamera.mode==GameCameraMode.UsingQuasiModalCanvas) gameCamera.mode=GameCameraMode.Default;
		if(demonStatue)
		{
			bool isSingleplayer=game.TotalHumanPlayers==1;
			// Only the statue passes the single-player flag; the rack and mirror always pass
			// false.
			game.SetAndWarpCameraToPlayer1CreatureOrCouchCoopCameraTarget(isSingleplayer);
		}
		else if(weaponRack)
		{
			game.SetAndWarpCameraToPlayer1CreatureOrCouchCoopCameraTarget(false);
		}
		else if(magicMirror)
		{
			game.SetAndWarpCameraToPlayer1CreatureOrCouchCoopCameraTarget(false);
		}
	}
}
}
