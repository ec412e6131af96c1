/*
 * Empty intermediate base from which the weapon and trap projectile alterants derive.
 */
namespace Tallowmere2
{
	public class AlterantExtension : Alterant { }
}
