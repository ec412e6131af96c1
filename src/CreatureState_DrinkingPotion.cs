/*
 * Plays a creature drinking a potion as a timed chain of phases. The potion grows in at the mouth
 * point, pauses, tilts up while the neck tilts back, pauses, tilts down, pauses and shrinks away.
 * OnCreatureBecameAffected throws away any temporary item when offline, spawns the potion, records
 * the neck rotations and starts the first phase. Update advances a phase on each timer expiry;
 * LateUpdate tells the held item each frame and handles deferred removal. Finish destroys the
 * potion, notifies the item and returns the state to the pool.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class CreatureState_DrinkingPotion : CreatureState
	{
		[Header("Assigned @ Runtime")]
		public PotionObject potionObjectPrefab;

		public DrinkingPotionState drinkingState;

		public Quaternion rotationA;
		public Quaternion rotationB;

		public Quaternion neckRotationA;
		public Quaternion neckRotationB;

		private const float Duration_PauseAfterHolding = 0.1f;

		private const float Duration_Raising = 0.4f;
		private const float Duration_PauseAfterRaising = 0.15f;
		private const float Duration_Lowering = 0.4f;
		private const float Duration_PauseAfterLowering = 0.1f;
		private const float Duration_Disposing = 0.15f;

		private bool queuedForRemoval;

		public override bool AffectsNeckRotator => true;
		/// <summary>
		/// Sums the phases after holding: 0.1 + 0.4 + 0.15 + 0.4 + 0.1 + 0.15 = 1.3 seconds. The
		/// 0.25 second holding phase set in OnCreatureBecameAffected is not included.
		/// </summary>
		public static float Duration => Duration_PauseAfterHolding + Duration_Raising + Duration_PauseAfterRaising + Duration_Lowering + Duration_PauseAfterLowering + Duration_Disposing;

		public override void OnCreatureBecameAffected()
		{
			CreatureBody body = creature.body;
			if( device.IsOffline )
			{
				// This happens only offline: the temporary item is thrown as a gib and unassigned
				// before the potion is spawned.
				TemporaryItem tempItem = creature.instantiatedTemporaryItem;
				if( tempItem )
				{
					tempItem.CreateGibAndThrowGib_OfflineOnly( body, TemporaryItemThrowEvent.DrinkingPotion );
					creature.creatureStruct.UnassignTemporaryItem( false );
				}
			}

			Transform mouthPoint = body.drinkingPotionMouthPoint;
			PotionObject potion = Instantiate( potionObjectPrefab, mouthPoint.position, Quaternion.identity, mouthPoint );
			body.potionObject = potion;
			Transform pTransform = potion.transform;
			pTransform.localPosition = Vector3.zero;
			pTransform.localRotation = Quaternion.identity;

			Transform neckTransform = body.neckRotator.transform;
			neckRotationA = Quaternion.identity;
			// The neck is set to 25 degrees only to read that rotation back as neckRotationB, then
			// restored to neckRotationA, so it does not visibly move yet.
			neckTransform.localRotation = Quaternion.Euler(0, 0, 25);
			neckRotationB = neckTransform.localRotation;
			neckTransform.localRotation = neckRotationA;

			InventoryItem inventoryItem = creature.instantiatedMainInventoryItem;
			if( inventoryItem )
				inventoryItem.OnCreatureBeganDrinkingPotion();

			db.potionSound_drink.PlaySoundEffect();

			drinkingState = DrinkingPotionState.Holding;
			timer.SetNewDuration( 0.25f );
			enabled = true;
			// Calling Update now applies the grow-in scale this frame rather than waiting for the
			// next one.
			Update();
		}

		public static void PlayGulpSound()
		{
			Database.Global.potionSounds_gulp.PlayRandomSoundEffect();
		}
		void Update()
		{
			// While the game is paused (time scale 0) the sequence does not advance.
			if( Time.timeScale <= 0 )
				return;

			// A missing creature, body or potion does not finish here; it sets queuedForRemoval so
			// LateUpdate calls Finish.
			if (!creature)
			{
				Debug.LogWarning("WARNING: CreatureState_DrinkingPotion.Update: creature is null");
				queuedForRemoval = true;
				return;
			}
			
			CreatureBody body = creature.body;
			if (!body)
			{
				Debug.LogWarning("WARNING: CreatureState_DrinkingPotion.Update: body is null");
				queuedForRemoval = true;
				return;
			}

			PotionObject potion = body.potionObject;
			if (!potion)
			{
				Debug.LogWarning("WARNING: CreatureState_DrinkingPotion.Update: potionObject is null");
				queuedForRemoval = true;
				return;
			}
			
			switch (drinkingState)
			{
			case DrinkingPotionState.Holding:

				// Mathf.Lerp clamps, so the scale stays between 0 and 1 and reaches full size when
				// the 0.25 second timer ends.
				float percentage = Mathf.Lerp(0f, 1f, timer.PercentageDoneSmoothStep);
				potion.transform.localScale = new Vector3(percentage, percentage, percentage);
				if (timer.IsDone )
				{
					drinkingState = DrinkingPotionState.PauseAfterHolding;
					timer.SetNewDuration(Duration_PauseAfterHolding);
				}
				break;
			case DrinkingPotionState.PauseAfterHolding:

				if (timer.IsDone)
				{
					drinkingState = DrinkingPotionState.Raising;

					// Same approach as the neck: the potion is rotated to 90 degrees to capture
					// rotationB. The Update call below, at near-zero progress, lerps it back to
					// rotationA at once.
					rotationA = Quaternion.identity;
					Transform potionTransform = potion.transform;
					potionTransform.localRotation = Quaternion.Euler(0, 0, 90);
					rotationB = potionTransform.localRotation;

					PlayGulpSound();

					timer.SetNewDuration( Duration_Raising );
					Update();
				}
				break;
			case DrinkingPotionState.Raising:

				float lerpPercentage = timer.PercentageDoneSmoothStep;
				potion.transform.localRotation = Quaternion.Lerp(rotationA, rotationB, lerpPercentage);
				body.neckRotator.transform.localRotation = Quaternion.Lerp(neckRotationA, neckRotationB, lerpPercentage);
				if ( timer.IsDone )
				{
					drinkingState = DrinkingPotionState.PauseAfterRaising;
					timer.SetNewDuration(Duration_PauseAfterRaising);
				}
				break;
			case DrinkingPotionState.PauseAfterRaising:

				if (timer.IsDone)
				{
					PlayGulpSound();

					drinkingState = DrinkingPotionState.Lowering;
					timer.SetNewDuration( Duration_Lowering );
				}
				break;
			case DrinkingPotionState.Lowering:

				// Lowering runs the raise in reverse, lerping from B back to A for both potion and
				// neck.
				lerpPercentage = timer.PercentageDoneSmoothStep;
				potion.transform.localRotation = Quaternion.Lerp(rotationB, rotationA, lerpPercentage);
				body.neckRotator.transform.localRotation = Quaternion.Lerp(neckRotationB, neckRotationA, lerpPercentage);
				if ( timer.IsDone)
				{
					drinkingState = DrinkingPotionState.PauseAfterLowering;
					timer.SetNewDuration(Duration_PauseAfterLowering);
				}
				break;
			case DrinkingPotionState.PauseAfterLowering:

				if (timer.IsDone)
				{
					drinkingState = DrinkingPotionState.Disposing;
					timer.SetNewDuration(Duration_Disposing);
				}
				break;
			case DrinkingPotionState.Disposing:

				percentage = Mathf.Lerp(1f, 0f, timer.PercentageDoneSmoothStep);
				potion.transform.localScale = new Vector3(percentage, percentage, percentage);
				if (timer.IsDone)
					Finish();

				break;
			}
		}
		/// <summary>
		/// Runs every frame while enabled, telling the main item that the creature is still
		/// drinking. Queued removals are finished here, after Update.
		/// </summary>
		void LateUpdate()
		{
			if( creature )
			{
				InventoryItem mainInventoryItem = creature.instantiatedMainInventoryItem;
				if( mainInventoryItem )
					mainInventoryItem.OnCreatureIsDrinkingPotion();
			}

			if( queuedForRemoval )
			{
				queuedForRemoval = false;
				Finish();
			}
		}
		private void Finish()
		{
			// Cleared here as well because Finish is also reached from the Disposing phase in
			// Update, not only from LateUpdate.
			queuedForRemoval = false;

			if( creature )
			{
				CreatureBody body = creature.body;
				if( body )
				{
					PotionObject potion = body.potionObject;
					if( potion )
						Destroy(potion.gameObject);
					body.potionObject = null;
				}

				InventoryItem mainInventoryItem = creature.instantiatedMainInventoryItem;
				if( mainInventoryItem )
					mainInventoryItem.OnCreatureFinishedDrinkingPotion();
			}

			ReturnCreatureStateToPool();
		}
		public override void OnCreatureHasFallen()
		{
			// A fall does not finish at once; it defers removal to the next LateUpdate.
			queuedForRemoval = true;
		}
	}
}
