using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
	/// <summary>
	/// Dev label that follows one creature on screen and shows its name, NetID, health, AI state
	/// and state stack. It removes itself once its creature or body is gone.
	/// </summary>
	public class DevCreatureInfoLabel : TallowBehaviour
	{
		[Header("Dev Creature Info Label")]
		public RectTransform rectTransform;
		public Text textComponent;

		[Header("Assigned @ Runtime")]
		public Creature creature;

		private readonly StringBuilder sb = new StringBuilder();

		void LateUpdate()
		{
			if (!creature || !creature.body)
			{
				RemoveLabel();
				return;
			}

			CreatureBody body = creature.body;
			Vector2 screenPosition;
			if (creature.gameObject.activeSelf)
			{
				screenPosition = (Vector2)game.MainUnityCamera.WorldToScreenPoint(body.NameLabelWorldPosition);
			}
			else
			{
				// Inactive creatures get their label parked off screen, like name labels.
				screenPosition = new Vector2(-1000f, -1000f);
			}
			rectTransform.anchoredPosition = screenPosition;

			CreatureStruct creatureStruct = creature.creatureStruct;
			sb.Clear();
			if (creatureStruct != null)
			{
				sb.Append(creatureStruct.Name).Append("  ").Append(creatureStruct.netID.ToString()).Append('\n');
				sb.Append("HP ").Append(creatureStruct.HealthStringForHud).Append('\n');
				sb.Append("AI ").Append(creatureStruct.creatureAIState.ToString());
			}
			foreach (CreatureState state in creature._stateStack)
			{
				sb.Append('\n').Append(state.id.ToString());
			}
			textComponent.text = sb.ToString();
		}

		void RemoveLabel()
		{
			if (creature && creature.devCreatureInfoLabel == this)
			{
				creature.devCreatureInfoLabel = null;
			}
			creature = null;
			Destroy(gameObject);
		}
	}
}
