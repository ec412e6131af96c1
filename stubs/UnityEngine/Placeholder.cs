// Stand-in for UnityEngine (see README): filled by the issues that need it.
