/*
 * Creature states in 16 bits, numbered by position from Null 0 through InspectingTreasureChest 15.
 */
namespace Tallowmere2
{
	public enum CreatureStateID : ushort
	{
		Null,
		Default,
		Flinching,
		Stunned,
		UsingAbility_CastLightning,
		LeapingTowardsTarget,
		ForceMovementWest,
		ForceMovementEast,
		DrinkingPotion,
		UsingStaff,
		RevivingCreature,
		UsingWaypoint,
		DoingBloatSequence,
		DeathCountdown,
		UsingWeaponWheel,
		InspectingTreasureChest,
	}
}
