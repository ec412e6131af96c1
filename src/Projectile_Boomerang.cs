/*
 * Handles the boomerang projectile. Each LateUpdate, while it has an active boomerang state, it
 * calls MakeBoomerangAboutFace when its collider point is outside every layer-21 collider, inside
 * a layer-8 collider, or, for a human player's boomerang, off screen; only the last case tells the
 * server. The absorb check succeeds while returning when the track's target is gone, within 0.4
 * units, or passed on X.
 */
using UnityEngine;

namespace Tallowmere2 {
public class Projectile_Boomerang : Projectile
{
	public const float MovementSpeed = 12.5f;

	const float AbsorbDistance = 0.4f;
	const int OutOfBoundsMask = 1 << 21;
	const int BlockMask = 1 << 8;
	
	protected override bool IsCloseEnoughToBeAbsorbedByOwner {
		get {
			ProjectileStruct projectileStruct = ProjectileStruct;
			if (projectileStruct == null || projectileStruct.boomerang_projectileState != BoomerangProjectileState.ReturningToOwner)
				return false;

			// See if the track has reached its destination.
			Transform target = boomerangTrack.targetTransform;
			if (!target)
				return true;
			
			Vector2 targetPosition = target.position;
			Vector2 position = transform.position;
			if (Vector2.Distance(position, targetPosition) <= AbsorbDistance)
				return true;

			// If we've passed the target while returning...
			float spawnX = projectileStruct.boomerang_aboutFacePositionX;
			float projectileX = targetPosition.x;
			float targetX = position.x;

			return ((spawnX < projectileX && targetX >= projectileX) || (spawnX > projectileX && targetX <= projectileX));
		}
	}
	
	void LateUpdate() {
		ProjectileStruct projectileStruct = ProjectileStruct;
		if (projectileStruct == null || projectileStruct.boomerang_projectileState == BoomerangProjectileState.Null)
			return;

		Vector2 position = thisCollider.transform.position;
		var colliderHits = game.nonAllocColliders;

		// Check if we've gone too far
		int hits = Physics2D.OverlapPointNonAlloc(position, colliderHits, OutOfBoundsMask);
		if (hits == 0) {
			// The result is discarded; only the screen check uses it.
			MakeBoomerangAboutFace(out _);
			return;
		}

		// Check if we've hit a wall
		hits = Physics2D.OverlapPointNonAlloc(position, colliderHits, BlockMask);
		if (hits > 0) {
			MakeBoomerangAboutFace(out _);
			return;
		}

		// Check if we've gone too far off-screen
		if (BelongsToAHumanPlayer) {
			if (!((Vector2) transform.position).WorldPointIsWithinScreenDimensions()) {
				MakeBoomerangAboutFace(out bool madeAboutFace);
				// The server is told only when an about-face actually happened and the device is
				// online.
				if (madeAboutFace && device.IsOnline) {
					network.message_makeBoomerangAboutFace.SendToServer(projectileStruct.parentCreatureNetID);
				}
			}
		}
	}
}
}
