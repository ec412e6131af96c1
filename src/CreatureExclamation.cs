/*
 * Shows a pooled exclamation sprite above a creature and follows the body's exclamation point each
 * frame. It pops in from zero scale, holds, fades to nullColor, then goes back to the db pool. One
 * cycle lasts about 0.15 + 0.65 + 0.15 = 0.95 seconds.
 */
using UnityEngine;


namespace Tallowmere2
{
	public class CreatureExclamation : TallowBehaviour {
		private const float ShortTimerDuration = 0.15f;
		private const float IdleTimerDuration = 0.65f;
		[Header("CreatureBody Exclamation")]
		public SpriteRenderer spriteRenderer;
		public Transform container;
		public CreatureBody creatureBody;
		public Timer timer = new Timer();
		public CreatureExclamationState state;
		public Color fullColor;
		public Color nullColor;

		/// <summary>
		/// Restarts from Enlarging even if a cycle is running. Update runs at once, so the first
		/// frame is already placed and at zero scale.
		/// </summary>
		public void DoExclamation() {
			timer.SetNewDuration(ShortTimerDuration);
			state = CreatureExclamationState.Enlarging;
			container.localScale = Vector3.zero;
			creatureBody.profile.exclamationSoundProfile.PlaySoundEffect();
			SetActiveIfNeeded();
			enabled = true;
			Update();
		}

		/// <summary>
		/// Clears the body's back-reference and restores full color so the next reuse starts
		/// opaque.
		/// </summary>
		public void ReturnToPool() {
			state = CreatureExclamationState.Null;
			creatureBody.exclamation = null;
			creatureBody = null;
			spriteRenderer.color = fullColor;
			db.availableCreatureExclamations.Add(this);
			gameObject.SetActive(false);
		}
		void Update() {
			// If the exclamation point is gone, the sprite has nowhere to sit and goes straight
			// back to the pool.
			if (creatureBody.exclamationPoint) {
				transform.position = creatureBody.exclamationPoint.position;
			} else {
				ReturnToPool();
				return;
			}
			switch (state) {
				case CreatureExclamationState.Null:
					return;
				case CreatureExclamationState.Enlarging:
					container.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, timer.PercentageDoneSmoothStep);
					if (timer.IsDone) {
						state = CreatureExclamationState.Showing;
						timer.SetNewDuration(IdleTimerDuration);
					}
					break;
				case CreatureExclamationState.Showing:
					if (timer.IsDone) {
						state = CreatureExclamationState.FadingOut;
						timer.SetNewDuration(ShortTimerDuration);
					}
					break;
				case CreatureExclamationState.FadingOut:
					spriteRenderer.color = Color.Lerp(fullColor, nullColor, timer.PercentageDoneSmoothStep);
					if (timer.IsDone) {
						ReturnToPool();
					}
					break;
			}
		}
	}
}
