namespace Tallowmere2
{
	/// <summary>
	/// Null must stay at zero for GetTrailRendererSortingLayerValue.
	/// </summary>
	public enum TrailRendererSortingLayer : byte
	{
		/// <summary>
		/// required for GetTrailRendererSortingLayerValue
		/// </summary>
		Null,
		/// <summary>
		/// the trail renderer gets this layer so we can reassign it to a player layer, or match it with the weapon, or restore it when we hide it
		/// </summary>
		WeaponTrailRenderer,
	}
}
