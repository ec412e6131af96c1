// Stand-in for DiscordRpc (see README): filled by the issues that need it.
