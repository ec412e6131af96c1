namespace Tallowmere2
{
	/// <summary>
	/// Stored as a byte, so at most 256 kinds; values follow declaration order, so inserting a
	/// member shifts every later value.
	/// </summary>
	public enum TaskType : byte
	{
		Null,
		/// <summary>
		/// tasks unlock things, like the Machete or Doug
		/// </summary>
		UnlockWeapon,
		/// <summary>
		/// Deprecated members below keep their slots so later values stay unchanged.
		/// </summary>
		UnlockCharacter,
		ReachRoom,
		Suicide,
		GameOver,
		GenericKill,
		/// <summary>
		/// equip a weapon or a shield (weapons and shields have a cosmetic id)
		/// </summary>
		AcquireLoot_Weapon,
		/// <summary>
		/// equip a weapon or a shield (weapons and shields have a cosmetic id)
		/// </summary>
		AcquireLoot_Shield,
		OneOff,
		/// <summary>
		/// deprecated (v0.23.1): revive a teammate num times without being KOed ourselves
		/// </summary>
		ReviveTeammate,
		/// <summary>
		/// deprecated (v0.23.1): a teammate revives us some number of times
		/// </summary>
		BeRevivedByTeammate,
		BlockIncomingDamage,
	}
}
