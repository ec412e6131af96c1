/*
 * Answers three yes/no questions about a CreatureBody lazily. The body is queried the first time
 * each property is read, and the answer is cached in a three-valued State where NotSet means not
 * yet asked.
 */
namespace Tallowmere2
{
	/// <summary>
	/// Because this is a struct, the cache lives in the copy the getter runs on, so reading through
	/// a fresh copy queries the body again.
	/// </summary>
	public struct CreatureBodyIs {
		private enum State : byte {NotSet, False, True}
		private CreatureBody body;
		private State standingOnEnemy;
		private State facingSomethingSolid;
		private State grounded;
		public CreatureBodyIs(CreatureBody newBody) {
			body = newBody;
			standingOnEnemy = State.NotSet;
			facingSomethingSolid = State.NotSet;
			grounded = State.NotSet;
		}

		public bool StandingOnEnemy {
			get {
				if (standingOnEnemy == State.NotSet) {
					standingOnEnemy = body.IsStandingOnEnemy ? State.True : State.False;
				}
				return standingOnEnemy == State.True;
			}
		}

		public bool FacingSomethingSolid {
			get {
				if (facingSomethingSolid == State.NotSet) {
					facingSomethingSolid = body.IsFacingSomethingSolid ? State.True : State.False;
				}
				return facingSomethingSolid == State.True;
			}
		}

		public bool Grounded {
			get {
				if (grounded == State.NotSet) {
					grounded = body.IsGrounded ? State.True : State.False;
				}
				return grounded == State.True;
			}
		}
	}
}
