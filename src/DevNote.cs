/*
 * Holds a free-form text note edited in the inspector.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevNote : MonoBehaviour
	{
		[Header( "Note" )]
		[TextArea( 40, 100 )]
		public string note;
	}
}
