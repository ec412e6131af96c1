namespace Tallowmere2
{
	/// <summary>
	/// Empty MonoBehaviour with no fields or logic.
	/// </summary>
	public class HeadlessServerConfig : TallowBehaviour
	{

	}
}
