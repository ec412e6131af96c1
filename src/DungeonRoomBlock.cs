/*
 * A pooled room block that records its spawn position. Returning it to the pool adds it back to
 * its skin's list of available blocks and deactivates it.
 */
using Tallowmere2;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace Tallowmere2 {
public class DungeonRoomBlock : TallowBehaviour {

	[Header("Dungeon Room Block")]
	public DungeonRoomSkin skin;
	public BoxCollider2D thisCollider;

	[Header("Assigned @ Runtime")]
	public Vector2 spawnPosition;

	public void ReturnDungeonRoomBlockToPool () {
		skin.availableBlocks.Add(this);
		this.gameObject.SetActive(false);
	}
}
}// end namespace
