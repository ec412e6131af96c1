// Stand-in for the Discord RPC wrapper (namespace Discord, class DiscordRpc). It connects to no
// Discord client: presence updates go nowhere and no handler is ever called.
namespace Discord
{
    public class DiscordRpc
    {
        public delegate void ReadyCallback(ref DiscordUser connectedUser);
        public delegate void DisconnectedCallback(int errorCode, string message);
        public delegate void ErrorCallback(int errorCode, string message);
        public delegate void JoinCallback(string secret);
        public delegate void SpectateCallback(string secret);
        public delegate void RequestCallback(ref DiscordUser request);

        public struct EventHandlers
        {
            public ReadyCallback readyCallback;
            public DisconnectedCallback disconnectedCallback;
            public ErrorCallback errorCallback;
            public JoinCallback joinCallback;
            public SpectateCallback spectateCallback;
            public RequestCallback requestCallback;
        }

        [System.Serializable]
        public class RichPresence
        {
            public string state;
            public string details;
            public string largeImageKey;
        }

        [System.Serializable]
        public struct DiscordUser
        {
            public string userId;
        }

        public enum Reply { No = 0, Yes = 1 }

        /// <summary>
        /// Initialize keeps nothing, so none of the handlers is ever called; the real wrapper
        /// passes them to the native library, which calls them from RunCallbacks.
        /// </summary>
        public static void Initialize(string applicationId, ref EventHandlers handlers, bool autoRegister, string optionalSteamId) { }
        public static void UpdatePresence(RichPresence presence) { }
        public static void ClearPresence() { }
        public static void RunCallbacks() { }
        public static void Respond(string userId, Reply reply) { }
        public static void Shutdown() { }
    }
}
