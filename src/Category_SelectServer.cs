/*
 * Defines a 320-wide context menu for choosing a relay server, reached from the host setup
 * category. Its label shows the pending server choice. Its items list the known servers whose
 * version matches the running app.
 */
using System.Text;

namespace Tallowmere2
{
    public class Category_SelectServer : Category
    {
        public override CategoryID ID
        {
            get { return CategoryID.SelectServer; }
        }
        public override bool IsForContextMenu
        {
            get { return true; }
        }
        public override float ContextMenuWidth
        {
            get { return 320f; }
        }
        public override Category ParentCategory
        {
            get { return game.GetCategory(CategoryID.NetworkHostSetup); }
        }
        public override string Breadcrumb
        {
            get { return GetString("COMMON_Server"); }
        }
        public override string MenuItemName
        {
            // The label reads "Server: " followed by the pending server's name in yellow, or the
            // grey "none" string when nothing is pending.
            get
            {
                StringBuilder sb = New.StringBuilder(GetString("COMMON_Server")).AddColonAndSpace();
                RelayServerStruct pendingRelayServerStruct = network.PendingServerStruct_RelayServer;
                if(pendingRelayServerStruct != null)
                    sb.Add(CanvasMenu.WrapStringAsYellow(pendingRelayServerStruct.ServerName));
                else
                    sb.Add(Game.GreyNoneString);
                return sb.ToString();
            }
        }

        public override void RebuildItems()
        {
            ClearItems();
            string versionString = app.version.GetString_XXX(false);
            // Known servers whose version string differs from the app's, formatted with
            // GetString_XXX(false), are left out. That can leave the menu empty.
            foreach(RelayServerStruct relayServerStruct in db.KnownRelayServerStructs)
                if(relayServerStruct.version == versionString)
                    CreateCategoryItem("relay server struct", new Action_NetworkSetup_SelectServerType(relayServerStruct)).itemGroup = db.categoryItemGroup_server;
        }
    }
}
