/*
 * Declares the UI scale category, with a localized name and video options as its back target. It
 * creates no items of its own.
 */
namespace Tallowmere2
{
    public class Category_UIScale : Category
    {
        public override CategoryID ID
        {
            get { return CategoryID.UIScale; }
        }
        public override Category ParentCategory
        {
            get { return game.GetCategory(CategoryID.VideoOptions); }
        }
        public override string Name
        {
            get { return GetString("Option_UIScale"); }
        }
    }
}
