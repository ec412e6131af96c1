/*
 * An Alterant subtype that carries only a WeaponCoatingID.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class WeaponCoating : Alterant {

		[Header("Weapon Coating")]
		public WeaponCoatingID weaponCoatingID;

		public WeaponCoating() {
		}
	}
}
