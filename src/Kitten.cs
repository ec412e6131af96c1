/*
 * Sets up a kitten's appearance when it is instantiated: regular eyes by default, then the style
 * chosen by an enabled cheat, or else the one in the creature's stored data. Every style container
 * matching that style applies its sprites and vertical offset and is activated, and all other
 * containers are deactivated. The glow renderers take the container's glow colour, or are hidden
 * when no matching container uses glow.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Kitten : TallowBehaviour
{
	[Header("Kitten")]
	public 	CreatureBody			creatureBody;
	/// <summary>
	/// Transform that style containers shift by their vertical offset.
	/// </summary>
	public 	Transform				creatureBodyZero;
	public	KittenStyleContainer[]	styleContainers;

	[Header("Glowy Eyes")]
	public	SpriteRenderer			glowyEye1;
	public	SpriteRenderer			glowyEye2;
	public	GameObject				regularEyeContainer;

	[Header("Sprite Renderers")]
	public	SpriteRenderer			headRenderer;
	public	SpriteRenderer			eyeRenderer;
	public	SpriteRenderer			bodyRenderer;
	public	SpriteRenderer			tailRenderer;
	public	SpriteRenderer			glowRenderer_head;
	public	SpriteRenderer			glowRenderer_body;
	public	SpriteRenderer			glowRenderer_tail;

	/// <summary>
	/// Set from outside at runtime. This class never reads it.
	/// </summary>
	[Header("Assigned @ Runtime")]
	public 	HomeRoomKittenSpinner	parentSpinner;

	// -- GLOWY EYES

	public void ShowGlowyEyes(bool active)
	{
		// Glowy eyes and regular eyes are mutually exclusive: showing one set always hides the
		// other.
		if (active)
		{
			glowyEye1.SetActiveIfNeeded();
			glowyEye2.SetActiveIfNeeded();

			regularEyeContainer.SetInactiveIfNeeded();
		}
		else
		{
			glowyEye1.SetInactiveIfNeeded();
			glowyEye2.SetInactiveIfNeeded();

			regularEyeContainer.SetActiveIfNeeded();
		}
	}

	// -- InstantiatableBehaviour

	public void OnInstantiated()
	{
		// default mode: regular eyes
		
		ShowGlowyEyes(false);

		Cheat_ForceKittenStyle cheatForceKittenStyle = game.cheat_forceKittenStyle;
		// An enabled force-style cheat overrides the creature's own stored kitten style.
		KittenStyle kittenStyle = cheatForceKittenStyle.isEnabled ? cheatForceKittenStyle.style : creatureBody.creature.creatureStruct.kittenStyle;

		bool usesGlow = false;

		for (int i = 0; i < styleContainers.Length; i++)
		{
			var styleContainer = styleContainers[i];

			// Every container whose style matches is applied, not just the first. With duplicates,
			// later containers overwrite earlier sprites, and each adds its own vertical offset.
			if (styleContainer.style == kittenStyle)
			{
				styleContainer.ApplySpritesToRenderers(this);
				styleContainer.ApplyOffsets(this);
				styleContainer.SetActiveIfNeeded();

				if (styleContainer.usesGlow)
				{
					Color glowColor = styleContainer.glowColor;
					glowRenderer_head.color = glowColor;
					glowRenderer_body.color = glowColor;
					glowRenderer_tail.color = glowColor;
					usesGlow = true;
				}
			}
			else
			{
				styleContainer.SetInactiveIfNeeded();
			}
		}

		// Set only when a matching container has usesGlow. Otherwise all three glow renderers are
		// hidden.
		if (!usesGlow)
		{
			glowRenderer_head.SetInactiveIfNeeded();
			glowRenderer_body.SetInactiveIfNeeded();
			glowRenderer_tail.SetInactiveIfNeeded();
		}
	}
}
}
