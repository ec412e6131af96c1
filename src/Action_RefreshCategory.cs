/*
 * Redraws the left panel's menu items, but only when the given category is the one currently
 * shown.
 */
namespace Tallowmere2{
	[global::System.Serializable]
	public class Action_RefreshCategory : Action{
		
		public Category category;

		public Action_RefreshCategory( Category newCategory ){
			category=newCategory;
		}

		public override void ExecuteAction(){
			// If a different category is shown, nothing is updated.
			if( canvasMenu.CurrentCategory==category ){
				canvasMenu.leftPanel.UpdateMenuItemAppearances();
			}
		}
	}
}
