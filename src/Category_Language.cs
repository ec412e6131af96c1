/*
 * Language options page built once in OnAwake: it moves the platform's default language to the
 * front of the database list, then adds a row per selectable language.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
    public class Category_Language : Category
    {
        public override CategoryID ID => CategoryID.Language;
        public override TabGroup ParentTabGroup => db2.tabGroup_options;
        public override TabID ParentTabID => TabID.Options_Language;
        public override bool IsAMainOptionCategory => true;
        public override string Name => GetString("Menus_Language");
        public override string Description => GetString("Menus_Language_Description");
        public override string ConfirmText => GetString("COMMON_Configure");


        public override void OnAwake()
        {
            List<Language> languages = db.languages; 
            bool isGame = false;
            Language currentLanguage = platform.GetDefaultLanguage(isGame);
            if (currentLanguage)
            {
                // Remove then Insert(0) moves it to the front, e.g. [A, B, C] with C as default
                // becomes [C, A, B]; if it was not in the list, Insert still adds it.
                languages.Remove(currentLanguage);
                languages.Insert(0, currentLanguage);
            }


            foreach (Language language in languages)
            {
                // Languages that cannot be selected are left out after reordering.
                if (language.CanBeSelected)
                {
                    CategoryItem newCategoryItem = CreateCategoryItem("language", new Action_SetLanguage(language));
                    newCategoryItem.itemGroup = db.categoryItemGroup_language;
                }
            }
        }
    }
}
