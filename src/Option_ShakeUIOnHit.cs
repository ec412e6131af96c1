/*
 * On-by-default toggle saved in the options file, with no change handler.
 */
using UnityEngine;

namespace Tallowmere2
{
public class Option_ShakeUIOnHit : Option
{
	protected override bool DefaultEnabledState => true;
}
}
