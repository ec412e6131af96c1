/*
 * Every frame, rebuilds each faction's list of living creatures on screen from a physics box query
 * over the camera's visible area. Each faction's in-room list is rebuilt from the room's creature
 * container only when that container's child count changes. Paused frames skip the work and reset
 * the stored count, so the room lists are rebuilt on the next running frame.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Tallowmere2
{
	public class CreatureTracker : TallowBehaviour
	{
		[Header("Assigned @ Runtime")]
		short creatureContainerTransformCount;



		public void ResetAndEnable()
		{
			ResetTransformCount();
			this.EnableBehaviourIfNeeded();
		}

		void ResetTransformCount()
		{
			// -1 never equals a child count, so the next running Update always rebuilds the room
			// lists.
			creatureContainerTransformCount = -1;
		}

		void Update()
		{
			if (Time.timeScale <= 0.0f)
			{
				ResetTransformCount();
				return;
			}

			List<Faction> factions = db.factions;

			foreach (Faction faction in factions)
			{
				faction.creaturesOnScreen.Clear();
			}

			Vector2 areaPosition = game.gameCamera.transform.position;
			Vector2 visibleWorldSize = game.MainUnityCamera.GetVisibleWorldSize();

			float angle = 0.0f;
			Collider2D[] colliders = game.nonAllocColliders;
			// Every hit collider is assumed to carry a CreatureCollider.
			int count = Physics2D.OverlapBoxNonAlloc(areaPosition, visibleWorldSize, angle, colliders, (int)LayerMaskIndex.Creature);
			for (int i = 0; i < count; ++i)
			{
				Creature creature = colliders[i].GetComponent<CreatureCollider>().creatureBody.creature;
				if (!creature.IsAlive)
					continue;
				List<Creature> creaturesOnScreen = creature.Faction.creaturesOnScreen;
				// The Contains check lists a creature only once when more than one of its
				// colliders is hit.
				if (!creaturesOnScreen.Contains(creature))
					creaturesOnScreen.Add(creature);
			}

			Transform creatureContainer = game.dungeonRoom.creatureContainer;
			int childCount = creatureContainer.childCount;
			// Only the child count is compared, so the room lists are not rebuilt every frame,
			// only when the number of children changes.
			if (childCount == creatureContainerTransformCount)
				return;
			creatureContainerTransformCount = (short)childCount;

			foreach (Faction faction in factions)
			{
				faction.creaturesInRoom.Clear();
			}

			foreach (Transform trans in creatureContainer)
			{
				Creature creature = trans.GetComponent<Creature>();
				// Children without a Creature component are skipped.
				if (creature)
					creature.Faction.creaturesInRoom.Add(creature);
			}
		}
	}
}
