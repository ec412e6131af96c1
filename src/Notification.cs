/*
 * Holds the data for one notification: icon, title, text, colour profile, and seconds on screen (5
 * by default).
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public class Notification
	{
		[Header("Notification")]
		public Sprite sprite;
		public string title;
		public string description;
		public NotificationColorProfile colorProfile;
		public float duration = 5;
	}
}
