// Stand-in for UIEffects (see README): filled by the issues that need it.
