/*
 * Byte-sized vessel intensity grades; Null is zero, Weak one, Divine seventeen.
 */
namespace Tallowmere2
{
	public enum VesselIntensity : byte
	{
		Null,
		Weak,
		Bitter,
		Coarse,
		Strong,
		Thick,
		Hearty,
		Rich,
		Creamy,
		Crisp,
		Spicy,
		Sweet,
		Smooth,
		Buttery,
		Scrumptious,
		Sparkling,
		Heavenly,
		Divine,
	}
}
