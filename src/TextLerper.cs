using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Counts a displayed number from an old value to a new one over a short time. What the number
	/// is shown on depends on the type.
	/// </summary>
	public class TextLerper : TallowBehaviour
	{
		[Header("Text Lerper")]
		public TextLerperType type;
		public float duration = 0.5f;

		[Header("Assigned @ Runtime")]
		public Timer timer = new Timer();
		[SerializeField] private int fromValue;
		[SerializeField] private int toValue;
		[SerializeField] private int lastShownValue;

		public void LerpText(int newFromValue, int newToValue)
		{
			fromValue = newFromValue;
			toValue = newToValue;
			// Menus pause the game, so the count runs on unscaled time.
			timer.useUnscaledTime = true;
			timer.SetNewDuration(duration);
			ShowValue(fromValue);
			enabled = true;
		}

		void Update()
		{
			if (timer.IsDone)
			{
				ShowValue(toValue);
				enabled = false;
				return;
			}

			int value = Mathf.RoundToInt(Mathf.Lerp(fromValue, toValue, timer.PercentageDoneSmoothStep));
			if (value != lastShownValue)
			{
				ShowValue(value);
			}
		}

		void ShowValue(int value)
		{
			lastShownValue = value;
			switch (type)
			{
				case TextLerperType.CanvasMenu_YourGoldContainer:
					// Gold can't be negative; a rising count is shown as good.
					canvasMenu.ShowYourGold(toValue >= fromValue, (uint)Mathf.Max(0, value));
					break;
			}
		}
	}
}
