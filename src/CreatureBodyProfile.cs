/*
 * Holds the editor-set data that describes one creature body, from its prefab and localized texts
 * to its sounds and visuals. It also decides, from an unlock task, whether the body can be picked
 * on character selection.
 */
using UnityEngine;


namespace Tallowmere2
{
	public class CreatureBodyProfile : TallowBehaviour {
		[Header("Creature Body Profile")]
		public CreatureBody bodyPrefab;
		public LanguageString languageString_bodyName;
		public LanguageString languageString_description;
		[Header("Related Task")]
		public TaskID relatedTaskID_characterUnlock;
		public LanguageString languageString_toUnlock;
		[Header("Size")]
		public bool isSmall;
		[Header("Racial Trait")]
		public RacialTraitID racialTraitID;
		[Header("Portrait")]
		public Sprite squarePortrait;
		[Header("Position Fixer?")]
		public bool attachPositionFixer = true;
		[Header("Gibs")]
		public GibContainer gibContainerPrefab;
		[Header("Sound Effect Profiles")]
		public SoundEffectProfile footstepSoundProfile;
		public SoundEffectProfile exclamationSoundProfile;
		public SoundEffectProfile jumpSoundProfile;
		public SoundEffectProfile onHitSoundProfile;
		public SoundEffectProfile deathSoundProfile;
		[Header("Teleport Trail Sprite")]
		public Sprite teleportTrailSprite;

		/// <summary>
		/// A body with no unlock task is always available, even in the demo, because that check
		/// comes first. Any body tied to a task is locked in the demo and otherwise follows whether
		/// that task is completed.
		/// </summary>
		public bool IsUnlockedForCharacterSelection {
			get {
				if (relatedTaskID_characterUnlock == TaskID.Null) {
					return true;
				}
				if (app.isDemo) {
					return false;
				}
				return db.dict_tasks[relatedTaskID_characterUnlock].IsCompleted;
			}
		}

		/// <summary>
		/// Looked up from db on each read; nothing is cached here.
		/// </summary>
		public RacialTrait RacialTrait {get{return db.GetRacialTrait(racialTraitID);}}
		public string Name {get{return languageString_bodyName.LocalisedString;}}
	}
}
