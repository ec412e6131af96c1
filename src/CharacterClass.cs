/*
 * Defines a character class set up in the inspector: its localised name and description, its
 * starting weapon, element and shield, and the task that unlocks its weapon. The properties build
 * menu text from these and check the unlock against db's tasks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;

namespace Tallowmere2
{
	public class CharacterClass : TallowBehaviour
	{
		#region Inspector Variables
		[Header("Character Class")]
		public CharacterClassID id;
		public EnemyType enemyType;
		public bool canBeSelectedByPlayer;
		public LanguageString languageString_className;
		public LanguageString languageString_description;
		public Sprite spriteIcon;
		public Weapon startingWeapon;
		public Element startingWeaponElement;
		public Shield startingShield;
		[Header("Related Task")]
		public TaskID relatedTaskID_weaponUnlock;
		public LanguageString languageString_toUnlock;
		#endregion

		/// <summary>
		/// startingWeapon must be assigned, because the pair is taken from its profile.
		/// </summary>
		public ItemNameElementPair Pair
		{
			get { return startingWeapon.profile.GetElementPair(this.startingWeaponElement); }
		}

		public string LocalisedName {
			get { return languageString_className.LocalisedString; }
		}

		public string ToUnlockSentenceForQuasiModalCanvas
		{
			get {
				StringBuilder stringBuilder = New.StringBuilder(languageString_toUnlock.LocalisedString);
				game.CurrentLanguage.ModifyWeaponUnlockSentenceForQuasiModalCanvas(stringBuilder);
				return stringBuilder.ToString();
			}
		}

		/// <summary>
		/// A class with TaskID.Null is always unlocked, even in demo builds. In a demo, every other
		/// class is locked. Otherwise the result follows the task's completion, and the ID must be
		/// in db.dict_tasks or the lookup throws.
		/// </summary>
		public bool IsUnlockedForWeaponSelection
		{
			get
			{
				if (this.relatedTaskID_weaponUnlock == TaskID.Null)
				{
					return true;
				}

				if (app.isDemo)
				{
					return false;
				}

				return db.dict_tasks[this.relatedTaskID_weaponUnlock].IsCompleted;
			}
		}

		public string Subtitle
		{
			get
			{
				return "<perk goes here>";
			}
		}

		public string SmallDescription
		{
			get
			{
				return null;
			}
		}

		public string LocalisedDescription
		{
			get {
				return languageString_description.LocalisedString;
			}
		}

		/// <summary>
		/// Builds the large yellow name, then a blank line, then the description in brown.
		/// </summary>
		public string RightPanelDescription
		{
			get {
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Add(CanvasMenu.WrapStringAsLargeAndYellow(LocalisedName));
				stringBuilder.Add("\n\n");
				stringBuilder.Add(CanvasMenu.WrapAsBrownDescription(LocalisedDescription));
				return stringBuilder.ToString();
			}
		}

	}
}
