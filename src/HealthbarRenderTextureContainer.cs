/*
 * Prepares one player's healthbar container. InitContainer moves the container down by 10 units
 * per player index, shows the regular healthbar, and points its camera at that player's render
 * texture. SetRegular and SetPoisoned swap which of the two sub-containers is active.
 */
using UnityEngine;

namespace Tallowmere2
{
public class HealthbarRenderTextureContainer : TallowBehaviour
{
   #region Interface
   public void SetRegular()
   {
      this.subContainer_regular.SetActiveIfNeeded();
      this.subContainer_poisoned.SetInactiveIfNeeded();
   }


   public void SetPoisoned()
   {
      this.subContainer_regular.SetInactiveIfNeeded();
      this.subContainer_poisoned.SetActiveIfNeeded();
   }
   #endregion
   #region Methods
   public void InitContainer(int playerIndex)
   {
      Vector3 localPosition = this.transform.localPosition;
      // The offset is added to the current position, so player 2 moves down 20 units. Calling
      // InitContainer twice shifts the container twice.
      localPosition.y = localPosition.y - (10f * playerIndex);
      this.transform.localPosition = localPosition;

      this.SetRegular();
      // playerIndex must be a valid index into game.healthbarRenderTextures.
      this.renderTextureCamera.SetRenderTexture(this.game.healthbarRenderTextures[playerIndex]);
   }
   #endregion

   #region Declarations_SerializeField
   [Header("HealthbarRenderTextureContainer")]
   public RenderTextureCamera renderTextureCamera;
   public GameObject subContainer_regular;
   public GameObject subContainer_poisoned;
   #endregion
} }
