/*
 * Each frame, moves this object to the average centre of all active human players' creatures,
 * shifted down by half a HUD height in main-camera world units. If any player has no creature yet,
 * the frame is skipped and the position is left unchanged.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class CouchCoopCameraTarget : TallowBehaviour
	{
		public void Update()
		{
			Vector2 sumPoints = Vector2.zero;
			foreach( Player plr in game.activeHumanPlayers )
			{
				Creature creature = plr.creature;
				if( creature )
				{
					Vector2 p = creature.body.centerPoint.position;
					sumPoints = new Vector2(sumPoints.x + p.x, sumPoints.y + p.y);
				}
				else
				{
					return; // We can't assign the position yet!!
				}
			}

			// Dividing by the player total is valid only because the loop has already returned if
			// any player lacked a creature.
			float totalHumanPlayers = game.TotalHumanPlayers;
			Vector2 averagedPos = new Vector2(sumPoints.x / totalHumanPlayers, sumPoints.y / totalHumanPlayers);

			// Takes the first player's HUD top-left point from HUD-camera world space to screen
			// space and then to main-camera world space, so its height above the screen bottom is
			// in the same units as the averaged position.
			Vector3 worldTopLeft = game.activeHumanPlayers[0].hud.TopLeftPoint.position;
			Vector2 screenLand = (Vector2)game.hudCamera.WorldToScreenPoint(worldTopLeft);
			worldTopLeft = game.MainUnityCamera.ScreenToWorldPoint(screenLand);
			Vector2 mainScreenBottomLeft = game.MainUnityCamera.ScreenToWorldPoint(new Vector2(0, 0));
			float heightOfOneHud = Mathf.Abs( worldTopLeft.y - mainScreenBottomLeft.y ) * 0.5f;

			averagedPos.y -= heightOfOneHud;
			transform.position = averagedPos;
		}
	}
}
