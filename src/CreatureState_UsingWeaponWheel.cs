using UnityEngine;

namespace Tallowmere2 {
	public class CreatureState_UsingWeaponWheel : CreatureState {
	}
}
