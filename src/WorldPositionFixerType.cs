namespace Tallowmere2
{
	/// <summary>
	/// determines how we "fix" the world position of the child object
	/// </summary>
	public enum WorldPositionFixerType : byte
	{
		/// <summary>
		/// creature legs, creature arms, creature hat, creature groinshield, weapon, shield
		/// </summary>
		Generic,
		/// <summary>
		/// creature body
		/// </summary>
		CreatureBody,
		/// <summary>
		/// gibs that we have attached - just container for bones
		/// </summary>
		Gib,
	}
}
