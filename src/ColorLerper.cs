/*
 * Fades an Image from colorStart to colorEnd over duration seconds using the timer's smooth-step
 * progress, or fades a Text when no Image is assigned. BeginLerping sets the timer, makes sure the
 * object and the component are active, and applies the first colour at once. When the timer is
 * done, the profile decides whether the whole GameObject is hidden or only this component stops.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
public class ColorLerper : TallowBehaviour
{
   #region Control
   public void BeginLerping()
   {
      this.timer.SetNewDuration(this.duration);
      this.SetActiveIfNeeded();
      this.EnableBehaviourIfNeeded();
      Update();
   }
   // ----------------------------------------

   void Update()
   {
      Color col = Color.Lerp(this.colorStart, this.colorEnd, this.timer.PercentageDoneSmoothStep);
      if (this.image)
      {
         this.image.color = col;
      }
      else if (this.text)
      {
         this.text.color = col;
      }
      // ----------------------------------------

      if (this.timer.IsDone)
      {
         switch (this.profile)
         {
            // Default hides the GameObject itself, which also stops Update from running.
            // KeepActiveOnFinish leaves the target visible at colorEnd and disables only this
            // component.
            case ColorLerperProfile.Default:
               this.gameObject.SetInactiveIfNeeded();
               break;

            case ColorLerperProfile.KeepActiveOnFinish:
               this.enabled = false;
               break;
         }
      }
   }


   /// <summary>
   /// Puts the target back to colorStart without touching the timer or the enabled state.
   /// </summary>
   public void Reset()
   {
      if (this.image)
      {
         this.image.color = this.colorStart;
      }
      else if (this.text)
      {
         this.text.color = this.colorStart;
      }
   }
   #endregion

   #region Declarations_SerializeField
   [Header("Color Lerper")]
   public ColorLerperProfile profile;
   public Image image;
   public Text text;
   public Color colorStart;
   public Color colorEnd;
   public float duration;
   #endregion
   #region Declarations_Public
   public Timer timer = new Timer();
   #endregion
} }
