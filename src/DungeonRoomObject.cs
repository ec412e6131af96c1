/*
 * Base component for objects placed in a dungeon room. It holds the object's id, spawn vector,
 * owning room and the networked struct that mirrors it. Its virtual members let subclasses state
 * placement rules, expose themselves as a door, pedestal or trap, and build their own struct type
 * from network data.
 */
using LiteNetLib.Utils;
using UnityEngine;

namespace Tallowmere2
{
	public class DungeonRoomObject : InteractableObject
	{
		[Header("Dungeon Room Object")]
		public DungeonRoomObjectID id;
		public Transform editorContainer;
		public bool addToFinalWallVectors;
		public DungeonRoomObjectPart childPart;


		[Header("Assigned @ Runtime")]
		public Vector2 spawnVector;
		public DungeonRoom room;
		public DungeonRoomObjectStruct objectStruct;



		public virtual Vector2 WorldPositionForPlayerSpawning { get { return transform.position; } }

		public virtual Pedestal ThisPedestal { get { return null; } }
		public virtual DungeonRoomObject_Door ThisDoor { get { return null; } }
		public virtual Trap ThisTrap { get { return null; } }
		public virtual void DoOpeningSequence(Creature creature) { }

		/// <summary>
		/// DungeonRoomObjectStruct.NewFromReader calls this on the prefab. Subclasses return their
		/// own struct type so that the matching override parses the reader's extra data.
		/// </summary>
		public virtual DungeonRoomObjectStruct CreateObjectStructFromReader(NetDataReader reader) { return new DungeonRoomObjectStruct(reader); }

		public virtual void FaceEastIfNeeded() { }
		public virtual Vector2[] ExtraWallVectors { get { return null; } }
		public virtual bool MustBeGrounded { get { return false; } }
		public virtual bool MustHaveBlockOnEastSide { get { return false; } }
		public virtual bool MustHaveBlockOnWestSide { get { return false; } }

		public virtual void OnInstantiated(DungeonRoom dungeonRoom) { }
		public virtual void OnInstantiatedAfterReceivingStructValues() { }

		public void EnableEditorContainer()
		{
			if (editorContainer)
				editorContainer.SetActiveIfNeeded();
		}


		public void DisableEditorContainer()
		{
			if (editorContainer)
				editorContainer.SetInactiveIfNeeded();
		}
	}
}
