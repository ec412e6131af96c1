/*
 * Holds one cell of a grid: an icon, the creature prefab the cell refers to, and a green highlight
 * border. Update hides the border every frame, so the highlight stays up only while something
 * keeps calling ShowGreenBorder.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
public class GridBox : MonoBehaviour
{
   [Header("Grid Box")]
   public Image icon;
   public CreaturePrefab creaturePrefab;
   public Image greenBorder;
   public RectTransform fullRectTransform;


   public void ShowGreenBorder()
   {
      if(!greenBorder.enabled)
      {
         greenBorder.enabled = true;
      }
   }


   public void HideGreenBorder()
   {
      if(greenBorder.enabled)
      {
         greenBorder.enabled = false;
      }
   }


   void Update()
   {
      HideGreenBorder();
   }


   /// <summary>
   /// Clears the cell so that it shows nothing and refers to no creature.
   /// </summary>
   public void Reset()
   {
      icon.sprite = null;
      icon.enabled = false;
      creaturePrefab = null;
      greenBorder.enabled = false;
   }
} }
