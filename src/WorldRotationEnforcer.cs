/*
 * Overrides an object's world rotation and scale each LateUpdate in one of three modes. Regular
 * holds a fixed world rotation at a uniform world scale. WeaponFakeProjectile makes a fake
 * projectile follow its original parent while detached. CreatureBodyNeck zeroes a creature's neck
 * rotation. Awake stores the rotation from worldEulers and the starting x scale, so later edits to
 * worldEulers have no effect, and all work is skipped while time is paused.
 */
namespace Tallowmere2
{
    using UnityEngine;

    public class WorldRotationEnforcer : TallowBehaviour
    {
        [Header("WorldRotationEnforcer")]
        public Vector3 worldEulers;
        public WorldRotationEnforcerMode mode;

        [Header("Optional - for fake projectiles")]
        public Transform originalParent;
        public bool matchParentLocalScale;
        public bool onlyMatchParentLocalRotation;
        public Transform parentForLocalRotationMatching;
        public bool isForZaerie;

        [Header("Optional - for CreatureBodyHead")]
        public CreatureBody creatureBody;

        [Header("Assigned @ Runtime")]
        public Quaternion worldRotation;
        public float desiredScale;

        private void Awake()
        {
            worldRotation = Quaternion.Euler(worldEulers);
            desiredScale = transform.localScale.x;
        }

        private void LateUpdate()
        {
            if (Time.timeScale <= 0.0f) { return; }

            switch (mode)
            {
                case WorldRotationEnforcerMode.Regular:
                {
                    // Resetting local scale first makes lossy y roughly desiredScale times the
                    // parent's y scale. Detaching, applying that as a uniform scale and the fixed
                    // rotation, then reattaching keeps those world values, since the parent setter
                    // preserves the world transform. For example, desiredScale 1 under a parent of
                    // scale 2 gives world scale 2, and local scale returns to 1.
                    transform.localScale = new Vector3(desiredScale, desiredScale, desiredScale);

                    float lossyYCache = transform.lossyScale.y;
                    var parentCache = transform.parent;

                    transform.parent = null;
                    transform.localScale = new Vector3(lossyYCache, lossyYCache, lossyYCache);
                    transform.rotation = worldRotation;

                    transform.parent = parentCache;
                    break;
                }

                case WorldRotationEnforcerMode.WeaponFakeProjectile:
                {
                    if (!originalParent)
                    {
                        // Once the original parent is destroyed, the fake projectile destroys
                        // itself.
                        Destroy(gameObject);
                        return;
                    }

                    if (!originalParent.gameObject.activeInHierarchy)
                    {
                        // Reattaching to an inactive parent makes this object inactive in the
                        // hierarchy too, so LateUpdate stops until the parent is active again.
                        transform.parent = originalParent;
                        return;
                    }

                    if (transform.parent)
                    {
                        transform.parent = null;
                        // While detached, localScale is the world scale, so this copies the
                        // parent's local scale once on leaving it.
                        transform.localScale = originalParent.localScale;
                    }

                    transform.position = originalParent.position;

                    if (matchParentLocalScale)
                    {
                        transform.localScale = isForZaerie ? new Vector3(0.7f, 0.7f, 0.7f) : originalParent.localScale;
                        transform.localRotation = Quaternion.Euler(0, 0, originalParent.eulerAngles.z);
                    }
                    else if (onlyMatchParentLocalRotation)
                    {
                        float parentLocalEulerAnglesZ = parentForLocalRotationMatching.localEulerAngles.z;
                        transform.localRotation = Quaternion.Euler(0, 0, parentLocalEulerAnglesZ);
                    }
                    break;
                }

                case WorldRotationEnforcerMode.CreatureBodyNeck:
                {
                    var creatureBody = this.creatureBody;

                    if (creatureBody.headRenderer.isVisible)
                    {
                        if (!creatureBody.spinner.IsSpinning &&
                            creatureBody.neckRotator.CanBeRotatedByWorldRotationEnforcer)
                        {
                            var creature = creatureBody.creature;

                            if (!creature.ContainsStateThatAffectsNeckRotator && creature.IsAlive)
                            {
                                var eulerAngles = transform.eulerAngles;
                                eulerAngles.z = 0.0f;
                                transform.eulerAngles = eulerAngles;
                            }
                        }
                    }
                    break;
                }
            }
        }
    }
}
