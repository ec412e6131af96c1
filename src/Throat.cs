using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// The idle voice of a creature body, set by its struct's ThroatMode: a caged kitten cries in
	/// distress every few seconds, a kitten at home squeaks now and then, and None keeps quiet.
	/// Scripted sequences also drive the chirper directly.
	/// </summary>
	public class Throat : TallowBehaviour
	{
		[Header("Throat")]
		public SoundEffectChirper chirper;

		[Header("Assigned @ Runtime")]
		public ThroatMode mode;
		private Timer timer = new Timer();

		public void ApplyMode(ThroatMode newMode)
		{
			mode = newMode;
			chirper.StopChirping();
			timer.SetNewDuration(NextPause);
			this.EnableBehaviourIfNeeded();
		}

		private bool IsDistressed { get { return mode == ThroatMode.KittenDistressedLocked; } }

		/// <summary>
		/// Seconds until the next sound: 1.5–3 when distressed, 4–9 for idle squeaks.
		/// </summary>
		private float NextPause { get { return IsDistressed ? game.seedFactory_generic.GetRandomFloat(1.5f, 3f) : game.seedFactory_generic.GetRandomFloat(4f, 9f); } }

		private void Update()
		{
			// Only the kitten modes make sounds; any other mode keeps the throat quiet and idle.
			if(mode != ThroatMode.KittenDistressedLocked && mode != ThroatMode.KittenHomeRoomSqueaks)
			{
				this.DisableBehaviourIfNeeded();
				return;
			}
			if(!timer.IsDone)
				return;

			if(IsDistressed)
				chirper.BeginChirping(db.kittenSounds_distressed, 0.6f);
			else
				chirper.BeginChirping(db.kittenSounds_curious, 0.3f);

			timer.SetNewDuration(NextPause);
		}
	}
}
