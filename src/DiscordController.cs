/*
 * Serializable UnityEvent types for Discord join, spectate and join-request callbacks.
 */
using UnityEngine;
using UnityEngine.Events;
using Discord;

[System.Serializable]
public class DiscordJoinEvent : UnityEvent<string>{}

[System.Serializable]
public class DiscordSpectateEvent : UnityEvent<string>{}

/// <summary>
/// Carries the requesting Discord user, where the other two events carry a string.
/// </summary>
[System.Serializable]
public class DiscordJoinRequestEvent : UnityEvent<DiscordRpc.DiscordUser>{}
