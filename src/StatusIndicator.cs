/*
 * Shows a status icon on a creature, keyed by StatusIndicatorID. It reuses the creature's current
 * icon for that ID, or else a pooled one, or else makes a new one. It can spin, and when hidden it
 * shrinks away over 0.3 seconds before going back to a per-ID pool kept on db. ReturnToPool undoes
 * the tracking that ShowStatusIndicatorForCreature adds, so a body holds at most one indicator per
 * ID.
 */
using UnityEngine;
using System.Collections.Generic;


namespace Tallowmere2
{
	public class StatusIndicator : TallowBehaviour
	{
		[Header("Status Indicator")]
		public StatusIndicatorID id;
		public bool rotate;
		public Transform containerToRotate;
		public float rotationSpeed;
		public StatusIndicator_LateUpdater lateUpdater;
		[Header("Assigned @ Runtime")]
		public CreatureBody linkedCreatureBody;

		enum State : byte
		{
			Showing,
			BecomingHidden,
		}
		State state = State.Showing;
		Timer timer = new Timer();


		public static void ShowStatusIndicatorForCreature(StatusIndicator prefab, CreatureBody body)
		{
			StatusIndicatorID id = prefab.id;
			
			// Use existing indicator, if possible
			StatusIndicator indicator;
			Dictionary<StatusIndicatorID, StatusIndicator> dict = body.statusIndicators;
			// Reusing a tracked indicator also restarts it if it was in the middle of hiding.
			if (dict.ContainsKey(id))
				indicator = dict[id];
			else
			{
				// Get a new indicator

				// Get appropriate parent
				Transform parent = body.IsZaerie ? body.creature.transform : body.exclamationPoint;

				// Use pooled indicator, if possible
				List<StatusIndicator> pool = prefab.Pool;
				if (pool.Count > 0)
				{
					// Taking the last item avoids shifting the list.
					int pool_end = pool.Count - 1;
					indicator = pool[pool_end];
					pool.RemoveAt(pool_end);

					indicator.transform.parent = parent;
				}
				// Instantiate new indicator
				else
					indicator = Instantiate(prefab, parent);

				// Track indicator
				indicator.linkedCreatureBody = body;
				dict.Add(id, indicator);
			}
			
			indicator.transform.localPosition = Vector3.zero;
			indicator.BeginShowing();
		}

		public void BeginShowing()
		{
			// Return exclamations point, if any
			CreatureExclamation exclamation = linkedCreatureBody.exclamation;
			if (exclamation)
				exclamation.ReturnToPool();

			state = State.Showing;
			transform.localScale = Vector3.one;
			enabled = true;
			SetActiveIfNeeded();

			// Runs Update at once so this frame already has rotation and scale. Zaerie bodies get
			// a LateUpdate placement straight away, because their parent is the creature itself.
			Update();
			if (linkedCreatureBody.IsZaerie)
			{
				lateUpdater.enabled = true;
				lateUpdater.LateUpdate();
			}
		}
		public void BeginHiding()
		{
			state = State.BecomingHidden;
			// Update then sets the scale to the smooth-stepped fraction of time left, shrinking
			// from 1 to 0.
			timer.SetNewDuration(0.3f);
			Update();
		}

		public void Update()
		{
			if (rotate)
			{
				Vector3 rot = containerToRotate.localEulerAngles;
				rot.z += rotationSpeed * time.deltaTime;
				containerToRotate.localEulerAngles = rot;
			}

			if (state == State.BecomingHidden)
			{
				float percentage = timer.PercentageRemainingSmoothStep;
				transform.localScale = new Vector3(percentage, percentage, percentage);

				if (timer.IsDone)
					ReturnToPool();
			}
		}



		List<StatusIndicator> Pool
		{
			get
			{
				Dictionary<StatusIndicatorID, List<StatusIndicator>> pools = db.statusIndicatorPools;

				// Each ID gets its own pool, created the first time it is needed.
				if (!pools.ContainsKey(id))
					pools.Add(id, new List<StatusIndicator>());

				return pools[id];
			}
		}
		public void ReturnToPool()
		{
			Pool.Add(this);
			gameObject.SetActive(false);
			transform.parent = db.statusIndicatorContainer;

			// Untracks before clearing the link; after this, linkedCreatureBody is null.
			linkedCreatureBody.statusIndicators.Remove(id);
			linkedCreatureBody = null;
		}
	}
}
