// Stand-in for CloudOnce (see README): filled by the issues that need it.
