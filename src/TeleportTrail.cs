using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Afterimages of a body left along a teleport, from faint at the start to strongest at the
	/// landing point, fading out together over the given duration before the trail removes itself.
	/// </summary>
	public class TeleportTrail : TallowBehaviour
	{
		const float FirstAlpha = 0.15f;
		const float LastAlpha = 0.6f;

		[Header("Teleport Trail")]
		public SpriteRenderer[] afterimages;

		[Header("Assigned @ Runtime")]
		private Timer timer = new Timer();
		private float[] startAlphas;

		/// <summary>
		/// A body without its own trail sprite uses the fallback body profile's sprite.
		/// </summary>
		public static TeleportTrail CreateTeleportTrail(Sprite sprite, Vector2 toPosition, Vector2 fromPosition, float duration, bool facingLeft)
		{
			Database db = Database.Global;
			if(!sprite)
				sprite = db.teleportTrail_fallbackCreatureBodyProfile.teleportTrailSprite;

			TeleportTrail trail = Instantiate(db.teleportTrailPrefab, fromPosition, Quaternion.identity);
			SpriteRenderer[] images = trail.afterimages;
			int count = images.Length;
			trail.startAlphas = new float[count];
			for(int i = 0; i < count; i++)
			{
				float t = count > 1 ? i / (float)(count - 1) : 1f;
				SpriteRenderer image = images[i];
				image.sprite = sprite;
				image.transform.position = Vector2.Lerp(fromPosition, toPosition, t);
				image.transform.localScale = new Vector3(facingLeft ? -1f : 1f, 1f, 1f);

				float alpha = Mathf.Lerp(FirstAlpha, LastAlpha, t);
				trail.startAlphas[i] = alpha;
				Color color = image.color;
				color.a = alpha;
				image.color = color;
			}

			trail.timer.SetNewDuration(duration);
			trail.SetActiveIfNeeded();
			return trail;
		}

		private void Update()
		{
			float remaining = timer.PercentageRemaining;
			for(int i = 0; i < afterimages.Length; i++)
			{
				Color color = afterimages[i].color;
				color.a = startAlphas[i] * remaining;
				afterimages[i].color = color;
			}

			if(timer.IsDone)
				Destroy(gameObject);
		}
	}
}
