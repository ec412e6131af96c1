/*
 * Holds the editor-set profile of one creature type, covering identity, stat factors, body, class,
 * faction and spawn behaviour. It also builds the CreatureStruct used to spawn that type as an
 * NPC.
 */
using UnityEngine;


namespace Tallowmere2
{
	public class CreaturePrefab : TallowBehaviour {
		[Header("Creature Components")]
		public CreaturePrefabID id;
		[Header("Health & Damage Factors")]
		public float healthFactor = 1f;
		public float damageFactor = 1f;
		[SerializeField] private CreatureBody creatureBody;
		public CharacterClass characterClass;
		public Faction faction;

		[Header("Creature Profile")]
		public Sprite dungeonEditorIcon;
		public Color tooltipTitleColor;
		public LanguageString languageString_name;
		public LanguageString languageString_tooltipDescription;
		public bool isBoss;
		public bool canSpawnOnGround;
		public bool isNPC;
		public bool isMainEnemy;
		public bool isMinor;
		public bool canSpawnInAir;
		public bool fliesTowardsTarget;
		public bool canBeChosenAsRandomMob;
		[Header("Flying Velocity")]
		public float flyingSpeed;
		[Header("Bools")]
		public bool usesAI = true;
		public bool spawnStartingWeapon = true;

		public CreatureBody CreatureBody {get{return creatureBody;} set{creatureBody = value;}}

		void Awake() {
			// Only logs the error; the prefab still works with Null.
			if (id == CreaturePrefabID.Null) {
				Debug.LogError("ERROR: CreaturePrefab " + gameObject.name + " has a null ID.");
			}
		}

		/// <summary>
		/// Only the Enemy_Bloat ID counts as suicidal.
		/// </summary>
		public bool IsSuicidal {get{return id == CreaturePrefabID.Enemy_Bloat;}}
		public string Name {get{return languageString_name.LocalisedString;}}
		/// <summary>
		/// Both main enemies and minor ones qualify.
		/// </summary>
		public bool IsEnemyThatCanLevelUp {get{return isMainEnemy || isMinor;}}

		/// <summary>
		/// Converts spawnVector to a world position with SpawnVector.ToWorldPosition and passes
		/// both. Every other argument is a fixed value, among them NetID.zero and db.faction_light.
		/// </summary>
		public CreatureStruct CreateNpcCreatureStruct(Vector2 spawnVector, bool faceWest, GameStruct gameStruct) {
			return new CreatureStruct(gameStruct, this, creatureBody, characterClass, spawnVector, SpawnVector.ToWorldPosition(spawnVector), uint.MaxValue, null, Vector2.zero, faceWest, 0u, 0u, 0u, 1, false, NetID.zero, 0u, db.faction_light, false, 0);
		}
	}
}
