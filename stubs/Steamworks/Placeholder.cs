// Stand-in for Steamworks (see README): filled by the issues that need it.
