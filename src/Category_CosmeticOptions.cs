/*
 * Builds the cosmetic options menu once, in OnAwake, all in the cosmetics group. It holds the
 * items of six listed options, three setters for debris limit, decal limit and particle density,
 * and a reset item for the Cosmetic option group.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Tallowmere2
{
    public class Category_CosmeticOptions : Category
    {
        #region Required Abstract methods
        public override CategoryID ID { get { return CategoryID.CosmeticOptions; } } // This can't be left blank. You need to specify an ID to ensure that the correct category is found.
        public override TabGroup ParentTabGroup { get { return db2.tabGroup_options; } }
        public override TabID ParentTabID { get { return TabID.Options_Cosmetics; } }
        public override bool IsAMainOptionCategory { get { return true; } }
        public override string Name { get { return GetString("Option_Cosmetics"); } }
        public override string Breadcrumb { get { return GetString("Option_Cosmetics"); } }
        public override string MenuItemName
        {
            get { return new StringBuilder().Add(Breadcrumb).AddThreeDots().ToString(); }
        }
        public override string ConfirmText { get { return GetString("COMMON_Configure"); } }
        #endregion

        #region Virtual methods requiring override
        public override void OnAwake()
        {
            // Adding an ID here is enough to give that option items in this menu; they are created
            // in array order.
            var optionIDs = new OptionID[]
            {
                OptionID.Blood,
                OptionID.ShowFloatingText,
                OptionID.UsePostProcessingEffects,
                OptionID.ShakeCameraOnHit,
                OptionID.ShakeUIOnHit,
                OptionID.ShowSootParticles,
            };

            foreach (var id in optionIDs)
            {
                var option = game.GetOption(id);
                option.CreateCategoryItemsForCategory(this, db2.categoryItemGroup_cosmetics);
            }

            // These three settings use their own actions rather than option objects.
            this.CreateCategoryItem("debris limit", new Action_SetDebrisLimit()).itemGroup = db2.categoryItemGroup_cosmetics;
            this.CreateCategoryItem("decal limit", new Action_SetDecalLimit()).itemGroup = db2.categoryItemGroup_cosmetics;
            this.CreateCategoryItem("particle density", new Action_SetParticleDensity()).itemGroup = db2.categoryItemGroup_cosmetics;

            // Resets the whole OptionGroup.Cosmetic.
            this.CreateCategoryItem("reset", new Action_ResetOptionGroup(OptionGroup.Cosmetic)).itemGroup = db2.categoryItemGroup_cosmetics;
        }
        #endregion
    }
}
