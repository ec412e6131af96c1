/*
 * Arranges objects evenly around a point that follows a target transform and spins at spinSpeed
 * degrees per second. AddObject makes a DynamicStick child, parents the object under the stick's
 * container at a local distance and records a fixed object point. It then calls RepositionSticks
 * so every stick gets an equal share of 360 degrees, and it can optionally scale the object up and
 * slide its container outward. Setting clearSticks defers destroying all sticks to LateUpdate,
 * after this frame's Update has run. A single stick can leave through DynamicStick.ReturnToPool,
 * which edits currentSticks directly.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class DynamicObjectSpinner : TallowBehaviour
	{
		[Header("DynamicObjectSpinner")]
		public float spinSpeed;
		public bool rotateNewSticks;
		public bool lerpNewObjectPositions;

		[Header("Assigned @ Runtime")]
		public List<DynamicStick> currentSticks				= new List<DynamicStick>();
		public List<Vector2> stickObjectPointPositions_removedThisFrame
														 	= new List<Vector2>();
		public Transform transformToFollow;
		public bool clearSticks;

		private const float stickAnimationDuration			= 0.25f;
		private const float stickAnimationDuration_long		= 0.5f;

		/// <summary>
		/// The stick joins currentSticks before RepositionSticks runs, so the new count is already
		/// used for the spacing.
		/// </summary>
		public DynamicStick AddObject(TallowBehaviour newObject, float localDistance, bool scaleUp)
		{
			DynamicStick stick								= Instantiate(db.dynamicStick, this.transform);
			stick.parentSpinner								= this;
			currentSticks.Add(stick);

			// set parentage
			newObject.transform.parent						= stick.childContainerForAttachedObject;
			newObject.transform.localPosition				= Vector3.zero;

			// set container position
			Vector3 containerPosition						= new Vector3(0f, localDistance, 0f);
			stick.childContainerForAttachedObject.localPosition
															= containerPosition;

			// define attached object
			stick.attachedObject							= newObject;

			// add object point
			GameObject objectPointObject					= new GameObject();
			// The object point sits at the final container position but hangs straight off the
			// stick, so it stays put while the container slides out from zero.
			objectPointObject.transform.parent				= stick.transform;
			objectPointObject.transform.localPosition		= containerPosition;
			stick.objectPoint								= objectPointObject.transform;

			// trigger repositioning
			RepositionSticks();
			
			// scale up
			if(scaleUp)
			{
				Scaler scaler								= newObject.GetComponent<Scaler>();
				// Reuses a Scaler already on the object, or adds one, so repeated adds don't stack
				// components.
				if(!scaler)
					scaler									= newObject.gameObject.AddComponent<Scaler>();
				
				scaler.scaleA								= Vector3.zero;
				scaler.scaleB								= Vector3.one;
				scaler.duration								= stickAnimationDuration;
				scaler.BeginScaling();
			}

			// lerp container position
			if(lerpNewObjectPositions)
			{
				LocalPositionLerper_Updatable container		= stick.localPositionLerperForChildContainer;
				container.positionA							= Vector2.zero;
				container.positionB							= containerPosition;
				container.duration							= stickAnimationDuration_long;
				container.timer.SetNewDuration(container.duration);
				container.enabled							= true;
				// Running one Update at once moves the container back to zero this frame,
				// replacing the final position set above, and the slide starts from the centre.
				container.Update();
			}

			// return
			return stick;
		}

		public void RepositionSticks()
		{
			// spin them around
			float degreesPerStick							= 360f / currentSticks.Count;
			for(int i = 0; i < currentSticks.Count; i++)
			{
				DynamicStick stick							= currentSticks[i];

				Vector3 newLocalRotation					= new Vector3(0f, 0f, degreesPerStick * i);

				if(rotateNewSticks)
				{
					// lerp
					Vector3 origAngle						= stick.transform.localEulerAngles;
					stick.transform.localEulerAngles		= newLocalRotation;
					Vector3 newAngle						= stick.transform.localEulerAngles;
					stick.localRotationLerper.BeginRotating(origAngle, newAngle, 0.8f);
				}
				else
				{
					// do NOT lerp
					stick.transform.localEulerAngles		= newLocalRotation;
				}
			}
		}

		private void Update()
		{
			// Requires transformToFollow to be set; the spinner copies its position each frame and
			// does not copy its rotation.
			this.transform.position							= transformToFollow.position;
			this.transform.Rotate(0f, 0f, spinSpeed * time.deltaTime);
		}
	
		private void LateUpdate()
		{
			// The flag is reset before clearing, so one request clears the sticks once.
			if(clearSticks)
			{
				clearSticks									= false;
				ReturnSticksToPool();
			}			
		}
	
		public void ReturnSticksToPool()
		{
			for(int i = 0; i < currentSticks.Count; i++)
				Destroy(currentSticks[i].gameObject);

			// Destroy takes effect at the end of the frame, so the list is emptied right away to
			// stop further use of the sticks.
			currentSticks.Clear();
		}
	}
}
