namespace Tallowmere2
{
	/// <summary>
	/// this has garbage naming, sorry (idk a good name) it could denote the type of "teleporter", or visual style it has
	/// </summary>
	public enum WaypointStyle : byte
	{
		/// <summary>
		/// Sage's "Mending Circle" - Buzzing Electricity
		/// </summary>
		Default,
		/// <summary>
		/// attached one-way Hydra Bridge termination - Stoning Beam
		/// </summary>
		HydraGreen,
		/// <summary>
		/// gauntlet intro and exit - Black and White Sucking Beam
		/// </summary>
		PurpleEvilTemp,
	}
}
