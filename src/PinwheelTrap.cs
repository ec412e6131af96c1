using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// A spinning blade that travels back and forth between the two world positions in its
	/// TrapStruct, one leg per lerpDuration seconds. The leg's progress is the struct's timer, so a
	/// saved or joining game resumes it where it was. Creatures it touches take a fixed physical
	/// hit and a 1.3 second pinwheel cooldown; projectiles it touches bounce off or break.
	/// </summary>
	public class PinwheelTrap : Trap
	{
		[Header("Pinwheel Trap")]
		public Transform blade;

		public override void OnInstantiatedAfterReceivingStructValues()
		{
			// A fresh struct has a finished timer: start the first leg.
			if(trapStruct.timer.IsDone)
				trapStruct.timer.SetNewDuration(trapStruct.lerpDuration);
			transform.position = CurrentPosition;
		}

		Vector2 CurrentPosition
		{
			get
			{
				float t = trapStruct.timer.PercentageDoneSmoothStep;
				return trapStruct.lerpPhase == LerpPhase.BToA
					? Vector2.Lerp(trapStruct.worldPositionB, trapStruct.worldPositionA, t)
					: Vector2.Lerp(trapStruct.worldPositionA, trapStruct.worldPositionB, t);
			}
		}

		protected override void OnUpdate()
		{
			if(blade)
				blade.Rotate(0f, 0f, profile.rotationSpeed * time.deltaTime);

			transform.position = CurrentPosition;

			// At the end of a leg, turn around and start the next one.
			if(trapStruct.timer.IsDone)
			{
				trapStruct.lerpPhase = trapStruct.lerpPhase == LerpPhase.BToA ? LerpPhase.AToB : LerpPhase.BToA;
				trapStruct.timer.SetNewDuration(trapStruct.lerpDuration);
			}
		}

		protected override bool CanDamageOnContact(CreatureStruct creatureStruct) { return creatureStruct.CanReceivePinwheelDamage; }

		protected override void ImportContactDamageProfile(ref DamageBlob damageBlob)
		{
			damageBlob.ImportDamageProfile(new DamageProfile_PinwheelTrap());
		}

		public override void ProcessCollision(Collision2D collision)
		{
			Collider2D collider = collision.collider;
			Projectile projectile = collider ? collider.GetComponent<Projectile>() : null;
			if(projectile)
			{
				Vector2 contactPoint = collision.contactCount > 0 ? collision.GetContact(0).point : (Vector2)projectile.transform.position;
				projectile.OnHitPinwheel(this, contactPoint);
				return;
			}

			base.ProcessCollision(collision);
		}
	}
}
