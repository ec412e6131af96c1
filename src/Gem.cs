/*
 * Alterant subtype that adds only a gem ID, grouped under an Inspector header.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class Gem : Alterant {
		[Header("Gem")]
		public GemID gemID;
	}
}
