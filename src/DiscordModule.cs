/*
 * Connects the game to Discord Rich Presence through the DiscordRpc wrapper and turns its
 * callbacks into Unity events. OnEnable registers six handlers and initializes the connection.
 * Update pumps RunCallbacks every frame so those handlers fire, and OnDisable shuts the connection
 * down. SetPresence pushes two text lines to the profile. A join request is stored by
 * RequestCallback and later answered through RequestRespondYes or RequestRespondNo.
 */
using UnityEngine;
using UnityEngine.Events;
using Discord;

namespace Tallowmere2
{
    public class DiscordModule : MonoBehaviour
    {
        public string applicationId;
        public string optionalSteamId;
        private const string ArtAsset_default = "default";

        /// <summary>
        /// One presence struct is reused for every update, so the largeImageKey set in OnEnable
        /// stays when SetPresence changes only the text.
        /// </summary>
        public Discord.DiscordRpc.RichPresence presence = new Discord.DiscordRpc.RichPresence();

        // join request data
        public Discord.DiscordRpc.DiscordUser joinRequest;

        // connect events
        public UnityEvent onConnect;
        public UnityEvent onDisconnect;
        /// <summary>
        /// Raised after either answer to a join request has been sent.
        /// </summary>
        public UnityEvent hasResponded;

        // server communication events
        public DiscordJoinEvent onJoin;
        public DiscordJoinEvent onSpectate;
        public DiscordJoinRequestEvent onJoinRequest;

        private DiscordRpc.EventHandlers handlers;

        void OnEnable()
        {
            // These are assigned on every enable, so any Inspector value for applicationId or
            // optionalSteamId is replaced before Initialize reads it.
            applicationId = "YOUR_DISCORD_APPLICATION_ID";
            presence.largeImageKey = ArtAsset_default;
            optionalSteamId = "YOUR_STEAM_APP_ID";
            handlers = new DiscordRpc.EventHandlers();
            handlers.readyCallback += ReadyCallback;
            handlers.disconnectedCallback += DisconnectedCallback;
            handlers.errorCallback += ErrorCallback;
            handlers.joinCallback += JoinCallback;
            handlers.spectateCallback += SpectateCallback;
            handlers.requestCallback += RequestCallback;
            // Every handler is attached before Initialize, so none is missing when RunCallbacks
            // starts dispatching.
            DiscordRpc.Initialize(applicationId, ref handlers, true, optionalSteamId);
        }

        public void SetPresence(string line1, string line2)
        {
            presence.details = line1;
            presence.state = line2;
            DiscordRpc.UpdatePresence(presence);
        }

        public void RequestRespondYes()
        {
            // Answers the user captured by the latest RequestCallback; before any request arrives,
            // joinRequest holds its default value.
            DiscordRpc.Respond(joinRequest.userId, DiscordRpc.Reply.Yes);
            hasResponded.Invoke();
        }

        public void RequestRespondNo()
        {
            DiscordRpc.Respond(joinRequest.userId, DiscordRpc.Reply.No);
            hasResponded.Invoke();
        }

        public void ReadyCallback(ref DiscordRpc.DiscordUser connectedUser)
        {
            IncrementCallbackCalls();
            onConnect.Invoke();
        }

        public void DisconnectedCallback(int errorCode, string message)
        {
            IncrementCallbackCalls();
            onDisconnect.Invoke();
        }

        public void ErrorCallback(int errorCode, string message)
        {
            IncrementCallbackCalls();
            Debug.Log(string.Format("DISCORD: error {0}: {1}", errorCode, message));
        }

        public void JoinCallback(string secret)
        {
            IncrementCallbackCalls();
            onJoin.Invoke(secret);
        }

        public void SpectateCallback(string secret)
        {
            IncrementCallbackCalls();
            onSpectate.Invoke(secret);
        }

        public void RequestCallback(ref DiscordRpc.DiscordUser request)
        {
            IncrementCallbackCalls();
            // Only the newest request is kept, so a second request that arrives before an answer
            // replaces the first, and Respond targets the newer user.
            joinRequest = request;
            onJoinRequest.Invoke(request);
        }

        void OnDisable()
        {
            // Paired with Initialize in OnEnable, so disabling and re-enabling reconnects with a
            // fresh set of handlers.
            Discord.DiscordRpc.Shutdown();
        }

        void Update()
        {
            // Handlers run only from this call, inside Update, so the Unity events they raise fire
            // on the main thread.
            Discord.DiscordRpc.RunCallbacks();
        }

        void IncrementCallbackCalls()
        {
        }
    }
}
