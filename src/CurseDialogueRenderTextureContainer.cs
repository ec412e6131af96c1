/*
 * Adds nothing to ParticleSystemContainer and exists only as a distinct component type.
 */
namespace Tallowmere2
{
	public class CurseDialogueRenderTextureContainer : ParticleSystemContainer
	{ }
}
