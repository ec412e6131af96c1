/*
 * Extension helpers on GibID that look up the prefab registered in the global Database;
 * IsImportant answers false when no prefab is found.
 */
using UnityEngine;

namespace Tallowmere2
{
    public static class GibExtension
    {
        public static bool IsImportant(this GibID gibID)
        {
            Gib gib = Database.Global.GetGibPrefabByID(gibID);
            if (!gib) { return false; }
            return gib.isImportant;
        }

        public static Gib Prefab(this GibID gibID)
        {
            return Database.Global.GetGibPrefabByID(gibID);
        }
    }
}
