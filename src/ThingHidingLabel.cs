namespace Tallowmere2
{
	/// <summary>
	/// sometimes, we want to hide something with our HideThingUntilPlayersControlCharacter component, but we need it to show up for special reasons
	/// </summary>
	public enum ThingHidingLabel : byte
	{
		/// <summary>
		/// Zero value; a label left at default means no special reason to show the thing.
		/// </summary>
		Null,
		/// <summary>
		/// for revival, this is the revival potion particles and flipbank, and cancel the revival particles
		/// </summary>
		Revival,
		/// <summary>
		/// when we press the match2 buttons (Square Triangle Circle X) we want to see the weapon wheel and not have to lift our finger off the button to summon it
		/// </summary>
		WeaponWheel,
	}
}
