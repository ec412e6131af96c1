// Stand-in for Steamworks.NET: the Steam API as a client sees it when Steam is not running.
// SteamAPI.Init fails, every other call answers false / 0 / empty / an invalid handle, and no
// callback or call result ever fires.
namespace Steamworks
{
    public static class SteamAPI
    {
        public static bool Init() { return false; }
        public static void RunCallbacks() { }
        public static void Shutdown() { }
    }

    /// <summary>Build checks of the wrapper; the stand-in has no native binaries to mismatch.</summary>
    public static class Packsize { public static bool Test() { return true; } }
    public static class DllCheck { public static bool Test() { return true; } }

    public enum EResult { k_EResultOK = 1 }
    public enum ELeaderboardDataRequest { k_ELeaderboardDataRequestGlobal = 0, k_ELeaderboardDataRequestGlobalAroundUser = 1, k_ELeaderboardDataRequestFriends = 2 }
    public enum ELeaderboardSortMethod { k_ELeaderboardSortMethodAscending = 1, k_ELeaderboardSortMethodDescending = 2 }
    public enum ELeaderboardDisplayType { k_ELeaderboardDisplayTypeNumeric = 1, k_ELeaderboardDisplayTypeTimeSeconds = 2 }
    public enum ELeaderboardUploadScoreMethod { k_ELeaderboardUploadScoreMethodKeepBest = 1 }

    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
        public override string ToString() { return m_SteamID.ToString(); }
    }

    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        /// <summary>
        /// Invalid holds ulong.MaxValue here, whereas in Steamworks.NET it holds 0, so comparing a
        /// raw handle with 0 gives the opposite answer to the real wrapper's.
        /// </summary>
        public static readonly SteamAPICall_t Invalid = new SteamAPICall_t { m_SteamAPICall = ulong.MaxValue };
    }
    public struct SteamLeaderboard_t { public ulong m_SteamLeaderboard; }
    public struct SteamLeaderboardEntries_t { public ulong m_SteamLeaderboardEntries; }

    public struct LeaderboardEntry_t
    {
        public CSteamID m_steamIDUser;
        public int m_nGlobalRank;
        public int m_nScore;
        public int m_cDetails;
    }
    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        public byte m_bLeaderboardFound;
    }
    public struct LeaderboardScoreUploaded_t { public byte m_bSuccess; }
    public struct LeaderboardScoresDownloaded_t
    {
        public SteamLeaderboardEntries_t m_hSteamLeaderboardEntries;
        public int m_cEntryCount;
    }
    public struct RemoteStorageFileReadAsyncComplete_t
    {
        public SteamAPICall_t m_hFileReadAsync;
        public EResult m_eResult;
        public uint m_cubRead;
    }
    public struct RemoteStorageFileWriteAsyncComplete_t { public EResult m_eResult; }
    public struct PersonaStateChange_t { public ulong m_ulSteamID; }

    /// <summary>Waits for the result of one API call; with Steam not running, none arrives.</summary>
    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);
        APIDispatchDelegate func;
        SteamAPICall_t call = SteamAPICall_t.Invalid;

        public static CallResult<T> Create(APIDispatchDelegate func = null) { return new CallResult<T> { func = func }; }

        /// <summary>
        /// Set only keeps the handle and the delegate; the real CallResult also registers them with
        /// the wrapper's callback dispatcher, which is what later invokes func.
        /// </summary>
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            if (func != null) this.func = func;
            call = hAPICall;
        }
    }

    /// <summary>Listens for a Steam broadcast; with Steam not running, none is sent.</summary>
    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);
        DispatchDelegate func;

        public static Callback<T> Create(DispatchDelegate func) { return new Callback<T> { func = func }; }
    }

    /// <summary>
    /// The calls of this class and the ones after it answer as if Steam were absent; Steamworks.NET
    /// instead throws InvalidOperationException from them while the API is not initialized.
    /// </summary>
    public static class SteamUser
    {
        public static CSteamID GetSteamID() { return new CSteamID(0); }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() { return ""; }
        public static string GetFriendPersonaName(CSteamID steamIDFriend) { return ""; }
        public static int GetSmallFriendAvatar(CSteamID steamIDFriend) { return 0; }
        public static int GetMediumFriendAvatar(CSteamID steamIDFriend) { return 0; }
        public static int GetLargeFriendAvatar(CSteamID steamIDFriend) { return 0; }
        public static bool SetRichPresence(string pchKey, string pchValue) { return false; }
        public static void ClearRichPresence() { }
        public static void ActivateGameOverlayToUser(string pchDialog, CSteamID steamID) { }
    }

    public static class SteamUtils
    {
        public static uint GetAppID() { return 0; }

        public static bool GetImageSize(int iImage, out uint pnWidth, out uint pnHeight)
        {
            pnWidth = 0;
            pnHeight = 0;
            return false;
        }

        public static bool GetImageRGBA(int iImage, byte[] pubDest, int nDestBufferSize) { return false; }
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage() { return ""; }
    }

    public static class SteamRemoteStorage
    {
        public static bool IsCloudEnabledForAccount() { return false; }
        public static bool IsCloudEnabledForApp() { return false; }
        public static int GetFileCount() { return 0; }
        public static bool FileExists(string pchFile) { return false; }
        public static int GetFileSize(string pchFile) { return 0; }
        public static bool FileDelete(string pchFile) { return false; }
        public static SteamAPICall_t FileWriteAsync(string pchFile, byte[] pvData, uint cubData) { return SteamAPICall_t.Invalid; }
        public static SteamAPICall_t FileReadAsync(string pchFile, uint nOffset, uint cubToRead) { return SteamAPICall_t.Invalid; }
        public static bool FileReadAsyncComplete(SteamAPICall_t hReadCall, byte[] pvBuffer, uint cubToRead) { return false; }
    }

    public static class SteamUserStats
    {
        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = false;
            return false;
        }

        public static bool GetStat(string pchName, out int pData)
        {
            pData = 0;
            return false;
        }

        public static bool SetStat(string pchName, int nData) { return false; }
        public static bool SetAchievement(string pchName) { return false; }
        public static bool StoreStats() { return false; }
        public static bool ResetAllStats(bool bAchievementsToo) { return false; }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName) { return SteamAPICall_t.Invalid; }

        public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            return SteamAPICall_t.Invalid;
        }

        public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard) { return 0; }

        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            return SteamAPICall_t.Invalid;
        }

        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = default(LeaderboardEntry_t);
            return false;
        }

        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            return SteamAPICall_t.Invalid;
        }
    }
}
