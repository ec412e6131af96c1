/*
 * Overrides menu setup with an empty body, so this command adds no category item.
 */
namespace Tallowmere2
{
    public class DevCommand_AddModifierToCurrentWeapon : DevCommand
    {
        public override void CreateCategoryItemsForCategory(Category category)
        {
        }
    }
}
