// Stand-in for InControl (see README): filled by the issues that need it.
