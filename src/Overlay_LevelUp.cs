/*
 * Fills the level-up overlay with an upper-cased, localized level heading and "+N" gains for
 * attack power and health, then starts showing the overlay.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	public class Overlay_LevelUp : TallowBehaviour
	{
		[Header("Overlay: LevelUp")]
		public Overlay overlay;
		public Text text_attackPower;
		public Text text_health;
		public SoundEffectProfile soundEffect_levelUp;

		public void ShowLevelUpOverlay(int level, int attackPower, int health)
		{
			StringBuilder stringBuilder = New.StringBuilder(GetString("COMMON_LevelXExclaim")).Replace("[number]", level);
			string text = stringBuilder.ToString().ToUpper();
			overlay.textComponent_hidden.text = text;
			overlay.textComponent_visible.text = text;
			// The one builder is reused, so Clear must come first or the heading text would stay
			// in front of each gain.
			stringBuilder.Clear().Add("+").Add(attackPower);
			text_attackPower.text = stringBuilder.ToString();
			stringBuilder.Clear().Add("+").Add(health);
			text_health.text = stringBuilder.ToString();
			overlay.BeginShowingOverlay();
		}
	}
}
