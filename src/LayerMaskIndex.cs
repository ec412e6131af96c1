namespace Tallowmere2
{
	/// <summary>
	/// Ready-made layer masks for physics queries: each value is 1 shifted by its Layer number.
	/// </summary>
	public enum LayerMaskIndex
	{
		Creature = 1 << (int)Layer.Creature,
	}
}
