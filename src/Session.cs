/*
 * Keeps a single global record of the play session: a timestamped log of actions and running
 * totals per action kind. Awake keeps the first instance as Session.Global and destroys the game
 * objects of any later duplicates. Both LogAction overloads drop actions while cheats are active,
 * and then _LogAction appends the action, bumps the matching counter and, for some kinds, asks the
 * SessionSubmitter to send. ActionsForWebsite turns the log into text, one action per line, for
 * that submission.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
    public class Session : TallowBehaviour
    {
        /// <summary>
        /// Set by the first Session to wake; later instances never replace it.
        /// </summary>
        public static Session           Global;

        [Header("Session")]
        public SessionSubmitter         submitter;
        /// <summary>
        /// Grows for the whole session; this class never removes entries, so each submission
        /// resends the full log.
        /// </summary>
        [SerializeField]
        private List<SessionAction>     sessionActions                  = new List<SessionAction>();

        // Summaries.
        public int                      timestampStarted;
        /// <summary>
        /// The Unix timestamp above is taken once in Awake. These counters are ushort and wrap to 0
        /// after 65535 increments under C#'s default unchecked arithmetic.
        /// </summary>
        public ushort                   totalGamesStarted;
        public ushort                   totalGamesEnded;
        public ushort                   totalGamesDeleted;
        public ushort                   totalKittensRescued;
        public ushort                   totalKittensSlayed;
        public ushort                   totalEnemiesSlayed;

        private void Awake()
        {
            if (Global)
            {
                // Destroys the whole duplicate game object, not just this component.
                Destroy(gameObject);
            }
            else
            {
                Global = this;
                timestampStarted        = App.GetUnixTimestamp();
            }
        }

        public void LogAction(SessionActionID sessionActionID)
        {
            // When no game exists, the cheat check is skipped and the action is still logged.
            if (game && game.CheatsAreActive)
            {
                return;
            }
            SessionAction sessionAction = new SessionAction(sessionActionID);
            _LogAction(sessionAction);
        }
        public void LogAction(SessionAction sessionAction)
        {
            if (game && game.CheatsAreActive)
            {
                return;
            }
            _LogAction(sessionAction);
        }
        private void _LogAction(SessionAction sessionAction)
        {
            // The action is appended before the switch, so every action, including kinds with no
            // case below, appears in ActionsForWebsite.
            sessionActions.Add(sessionAction);
            switch (sessionAction.sessionActionID)
            {
                // Game starts, for any player count, and all-players-died both bump a total and
                // trigger a submission.
                case SessionActionID.StartedSingleplayerGame:
                    {
                        totalGamesStarted++;
                        submitter.BeginSubmitting(sessionAction.sessionActionID);
                    }
                    break;
                case SessionActionID.StartedCouchCoopGame_2Players:
                    {
                        totalGamesStarted++;
                        submitter.BeginSubmitting(sessionAction.sessionActionID);
                    }
                    break;
                case SessionActionID.StartedCouchCoopGame_3Players:
                    {
                        totalGamesStarted++;
                        submitter.BeginSubmitting(sessionAction.sessionActionID);
                    }
                    break;
                case SessionActionID.StartedCouchCoopGame_4Players:
                    {
                        totalGamesStarted++;
                        submitter.BeginSubmitting(sessionAction.sessionActionID);
                    }
                    break;
                case SessionActionID.AllPlayersDied:
                    {
                        totalGamesEnded++;
                        submitter.BeginSubmitting(sessionAction.sessionActionID);
                    }
                    break;
                // These kinds only bump totals; the new counts go out with the next submission
                // triggered by another action.
                case SessionActionID.DeletedSavedGameManually:
                    {
                        totalGamesDeleted++;
                    }
                    break;
                case SessionActionID.RescuedKitten:
                    {
                        totalKittensRescued++;
                    }
                    break;
                case SessionActionID.SlayedKitten:
                    {
                        totalKittensSlayed++;
                    }
                    break;
                case SessionActionID.SlayedEnemy:
                    {
                        totalEnemiesSlayed++;
                    }
                    break;
                // These kinds trigger a submission without changing any total.
                case SessionActionID.ReturnedToTitleScreen:
                    {
                        submitter.BeginSubmitting(sessionAction.sessionActionID);
                    }
                    break;
                case SessionActionID.OpenedMiniPauseMenu:
                    {
                        submitter.BeginSubmitting(sessionAction.sessionActionID);
                    }
                    break;
            }
        }
        /// <summary>
        /// Each action is written as its seconds value, a space, its numeric id and a newline; Trim
        /// removes the final trailing newline.
        /// </summary>
        public string ActionsForWebsite
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (var sessionAction in sessionActions)
                {
                    sessionAction.AddToStringBuilder(sb);
                }
                return sb.ToString().Trim();
            }
        }
    }

    [Serializable]
    public struct SessionAction
    {
        public SessionActionID  sessionActionID;
        public float            secondsAfterSessionStarted;

        public SessionAction(SessionActionID newSessionActionID)
        {
            sessionActionID                 = newSessionActionID;
            // Time.realtimeSinceStartup counts seconds from application start, not from this
            // Session's Awake.
            secondsAfterSessionStarted      = Time.realtimeSinceStartup;
        }
        public void AddToStringBuilder(StringBuilder sb)
        {
            // For example, an action with id 3 logged at 12.5 seconds writes "12.5 3" followed by
            // a newline.
            ushort actionNumber = (ushort)sessionActionID;
            string dataString = actionNumber.ToString();
            sb.Add(secondsAfterSessionStarted.ToString()).Add(" ").Add(dataString).AddNewLine();
        }
    }
}
