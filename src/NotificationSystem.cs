/*
 * Creates and shows notification panels, reusing finished ones from a pool. The static
 * CreateNotification forwards to the global instance, which records the Notification and passes it
 * to DisplayNotification. That method takes a panel from availableDivs or clones the hidden
 * template, puts it first in currentDivs and first among its siblings, then lets the panel run
 * itself. Panels add themselves back to availableDivs when they finish. Awake builds the set of
 * icons that are drawn in grey.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class NotificationSystem : TallowBehaviour
    {
		// -------------------- VARIABLES AND PROPERTIES --------------------

		[Header("Notification System")]
		public Canvas canvas;
		public NotificationDiv divPrefab;
		/// <summary>
		/// Each created notification is appended here.
		/// </summary>
		public List<Notification> notifications = new List<Notification>();
		/// <summary>
		/// Panels on screen, newest first; each panel computes its position from its index in this
		/// list.
		/// </summary>
		public List<NotificationDiv> currentDivs = new List<NotificationDiv>();
		public List<NotificationDiv> availableDivs = new List<NotificationDiv>();
		[Header("Color Profiles")]
		public Color greyColor;
		public NotificationColorProfile colorProfile_default;
		public NotificationColorProfile colorProfile_green;
		public NotificationColorProfile colorProfile_red;
		public NotificationColorProfile colorProfile_gold;
		public NotificationColorProfile colorProfile_grey;
		public NotificationColorProfile colorProfile_purpleCurse;
		[Header("Icons")]
		public Sprite icon_disk;
		public Sprite icon_greenAttackSword;
		public Sprite icon_redHeart;
		public Sprite icon_purpleMysteryMask;
		public Sprite icon_bonusRewardStar;
		public Sprite icon_curse;
		[Header("Icons - Grey")]
		public Sprite icon_weapon;
		public Sprite icon_shield;
		public Sprite icon_potion;
		public Sprite icon_hazard;
		public Sprite icon_dpad;
		public Sprite icon_attributeCross;
		public Sprite icon_person;
		/// <summary>
		/// Built in Awake; NotificationDiv checks it to decide whether an icon gets the grey tint.
		/// </summary>
		public HashSet<Sprite> greyIcons;

		// -------------------- METHODS --------------------

		private void Awake()
		{
			// The template stays hidden and serves as the source for clones and as the anchor for
			// their position and parent.
			divPrefab.gameObject.SetActive(false);
			canvas.SetActiveIfNeeded();
			greyIcons = new HashSet<Sprite>();
			greyIcons.Add(icon_weapon);
			greyIcons.Add(icon_shield);
			greyIcons.Add(icon_potion);
			greyIcons.Add(icon_hazard);
			greyIcons.Add(icon_dpad);
			greyIcons.Add(icon_attributeCross);
			greyIcons.Add(icon_person);
		}

		public static void CreateNotification(Sprite sprite, string title, string description, NotificationColorProfile colorProfile, float duration = 5)// If not specified, stay on the screen for 5 seconds
		{
			Game.Global.notificationSystem._CreateNotification(sprite, title, description, colorProfile, duration);
		}

		public void _CreateNotification(Sprite sprite, string title, string description, NotificationColorProfile colorProfile, float duration)
		{
			Notification newNotification = new Notification();
			newNotification.sprite = sprite;
			newNotification.title = title;
			newNotification.description = description;
			newNotification.colorProfile = colorProfile;
			newNotification.duration = duration;
			notifications.Add(newNotification);
			DisplayNotification(newNotification);
		}

		public void DisplayNotification(Notification notification)
		{
			NotificationDiv availableDiv;
			if (availableDivs.Count > 0)
			{
				// Taking the last pooled panel means the removal shifts no other entries.
				int num = availableDivs.Count - 1; // LastIndex
				availableDiv = availableDivs[num];
				availableDivs.RemoveAt(num);
			}
			else
			{
				availableDiv = Instantiate(divPrefab);
				// Clones join the template's parent so they share its layout space.
				availableDiv.transform.SetParent(divPrefab.transform.parent);
			}
			// Each panel starts from the template position; its own Update then overwrites y.
			availableDiv.transform.position = divPrefab.transform.position;
			currentDivs.Insert(0, availableDiv);
			// Being first sibling, the newest panel is drawn before, and so beneath, the older
			// ones.
			availableDiv.transform.SetAsFirstSibling();
			availableDiv.gameObject.SetActive(true);
			availableDiv.SetNotification(notification);
		}
    }
}
