/*
 * Quits the app immediately, logging the quit first when a session exists. The confirm label is
 * the custom text when non-empty, and the localised "quit now" text otherwise.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Action_ForceQuitImmediately : Action
    {
        public string customConfirmText;

        public Action_ForceQuitImmediately() { }
        public override string ConfirmText 
        { 
            get 
            { 
                if (!Has.Length(customConfirmText))
                    return GetString("Error_QuitNow");
                
                return customConfirmText;
            } 
        }
        public override void ExecuteAction()
        {
            // When session tests false, the log step is skipped and the app still quits.
            if (session)
                session.LogAction(SessionActionID.QuittedApp);

            Application.Quit();
        }
    }
}
