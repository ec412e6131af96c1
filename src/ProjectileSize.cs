/*
 * Describes one projectile size by its ID, scale factor and inventory label, and compares sizes by
 * ID order.
 */
using UnityEngine;

namespace Tallowmere2 {
public class ProjectileSize : MonoBehaviour
{
	[Header("Projectile Size")]
	public ProjectileSizeID id;
	public float scale;
	public LanguageString languageStringForInventoryItem;

	public bool IsLargerThan(ProjectileSize otherSize) {
		if (!otherSize)
			return true;

		return ((byte) id > (byte) otherSize.id);
	}
}
}
