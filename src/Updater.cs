/*
 * Drives a list of IUpdatable objects from one Unity Update. Every frame it calls OnUpdate on each
 * object in list order, then disables itself once all of them report IsDone. An empty list counts
 * as all done, so in that case the component switches off on its first frame.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
public class Updater : TallowBehaviour
{
   #region Update
   public void Update()
   {
      foreach (IUpdatable updatable in this.updatables)
      {
         updatable.OnUpdate();
      }
      // ----------------------------------------

      bool allDone = true;
      foreach (IUpdatable updatable in this.updatables)
      {
         if (!updatable.IsDone)
         {
            allDone = false;
            break;
         }
      }
      // ----------------------------------------

      if (allDone)
      {
         this.enabled = false;
      }
   }
   #endregion

   #region Declarations_SerializeField
   [Header("Updater")]
   public List<IUpdatable> updatables = new List<IUpdatable>();
   #endregion
} }
