/*
 * Base type for blessings, which are alterants granted game-wide. A static builder clears the
 * database's blessing dictionary and registers one instance of each listed subclass keyed by its
 * ID. The virtual members give placeholder text and defaults that join no creature, and subclasses
 * override them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Blessing : Alterant
    {
        /// <summary>
        /// Clears first, so repeated calls replace the registry rather than adding to it.
        /// </summary>
        public static void RebuildBlessingsForDatabase(Database db)
        {
            db.dict_blessings.Clear();

            CreateBlessing(db, new Blessing_WispHealing());

            CreateBlessing(db, new Blessing_DarkCorruption());
            CreateBlessing(db, new Blessing_LovelyHairball());
            CreateBlessing(db, new Blessing_StaticCharge());
            CreateBlessing(db, new Blessing_Speedy());
            CreateBlessing(db, new Blessing_MasterBeam());
            CreateBlessing(db, new Blessing_LeafShield());
            CreateBlessing(db, new Blessing_StormCloud());
            CreateBlessing(db, new Blessing_Multishot());
        }

        private static void CreateBlessing(Database db, Blessing blessing)
        {
            // Entries are keyed by each blessing's ID, so each listed subclass needs an ID
            // distinct from the others.
            db.dict_blessings.Add(blessing.ID, blessing);
        }

        public virtual BlessingID ID => BlessingID.Null;

        /// <summary>
        /// The default returns a single placeholder sentence.
        /// </summary>
        public virtual List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PreReceive
        {
            get
            {
                List<string> result = new List<string>();
                result.Add("<.PreReceive>");

                return result;
            }
        }
        public virtual List<string> LocalisedStringsForBlessingReceivedCutsceneSentences_PostReceive
        {
            get
            {
                List<string> result = new List<string>();
                result.Add("<.PostReceive>");

                return result;
            }
        }

        /// <summary>
        /// Both default to false, so RebuildAlterants adds a blessing to no creature unless a
        /// subclass overrides one of them.
        /// </summary>
        public virtual bool ShouldBeAddedToPlayerCreatures => false;
        public virtual bool ShouldBeAddedToEnemyCreatures => false;

        public virtual string Name => "<Blessing.Name>";
        public virtual string Description => "<Blessing.Description>";

        /// <summary>
        /// The default is false, so receiving a blessing does not heal the party unless a subclass
        /// says so.
        /// </summary>
        public virtual bool HealPartyOnReceivedBlessing => false;

    }
}
