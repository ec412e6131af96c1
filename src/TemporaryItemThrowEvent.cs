/*
 * Byte-sized names for temporary item throw events; FullThrow is zero and default.
 */
namespace Tallowmere2
{
	public enum TemporaryItemThrowEvent : byte
	{
		FullThrow,
		ShieldRaised,
		CreatureDied,
		NewItemEquipped,
		DrinkingPotion,
	}
}
