/*
 * Declares the contracts the cloud layer calls for achievements and leaderboards. Unlock, Reveal,
 * Increment and SubmitScore report their outcome through a CloudRequestResult<bool> callback, and
 * the Load methods hand back arrays of Unity's social-platform types.
 */
using System;
using CloudOnce.Internal;
using UnityEngine.SocialPlatforms;

// ReSharper disable InconsistentNaming
#pragma warning disable 1591

namespace CloudOnce.Internal.Utils
{
    public interface IAchievementUtils
    {
        /// <summary>
        /// internalID is optional and defaults to an empty string, and that default is compiled
        /// into each call site.
        /// </summary>
        void Unlock(string id, Action<CloudRequestResult<bool>> onComplete, string internalID = "");
        void Reveal(string id, Action<CloudRequestResult<bool>> onComplete, string internalID = "");
        void Increment(string id, double progress, Action<CloudRequestResult<bool>> onComplete, string internalID = "");
        void ShowOverlay();
        void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
        void LoadAchievements(Action<IAchievement[]> callback);
    }

    public interface ILeaderboardUtils
    {
        void SubmitScore(string id, long score, Action<CloudRequestResult<bool>> onComplete, string internalID = "");
        void ShowOverlay(string id = "", string internalID = "");
        void LoadScores(string leaderboardID, Action<IScore[]> callback);
    }
}
