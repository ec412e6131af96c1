/*
 * Configures a pooled decorative icon for one of several display contexts by switching the sorting
 * layer on all its sprite and particle renderers, and hands it back to its FakeIconPool when done.
 * Icons come from FakeIconPool.CreateFakeIcon, which records the pool in parentPool. ReturnToPool
 * files the icon under its id and deactivates it, so a later CreateFakeIcon call with the same id
 * can reuse it.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class FakeIcon : TallowBehaviour
    {
        [Header("Fake Icon")]
        public FakeIconID id;
        public Transform container;
        public SpriteRenderer[] spriteRenderers;
        public ParticleSystem[] particleSystems;

        const string LayerNameForCanvasMenu = "FakeIconsForCanvasMenu";
        public void InitForCanvasMenu()
        {
            SetLayerName(LayerNameForCanvasMenu);
        }

        const string LayerNameForCornerHud = "FakeIconsForCornerHud";
        public void InitForCornerHud()
        {
            SetLayerName(LayerNameForCornerHud);
        }

        [Header("Weapon Wheel 2")]
        public Vector3 weaponWheel2Scale;
        public Vector2 weaponWheel2PositionOffset;
        /// <summary>
        /// Keeps the corner HUD sorting layer but also moves the object and every child onto the
        /// Unity layer named Default, which is separate from the sorting layer. It then applies the
        /// wheel-specific offset and scale to the container rather than to the root.
        /// </summary>
        public void InitForWeaponWheel2()
        {
            SetLayerName(LayerNameForCornerHud);
            gameObject.SetLayerForGameObjectAndChildrenRecursively(LayerMask.NameToLayer("Default"));
            container.localPosition = weaponWheel2PositionOffset;
            container.localScale = weaponWheel2Scale;
        }

        void SetLayerName(string layerName)
        {
            foreach (var spriteRenderer in spriteRenderers)
            {
                spriteRenderer.sortingLayerName = layerName;
            }

            foreach (var particleSystem in particleSystems)
            {
                // Each entry is expected to carry a ParticleSystemRenderer, because the sorting
                // layer lives on the renderer, not on the particle system.
                var renderer = particleSystem.GetComponent<ParticleSystemRenderer>();
                renderer.sortingLayerName = layerName;
            }
        }

        [Header("Assigned @ Runtime")]
        public FakeIconPool parentPool;
        public void ReturnToPool()
        {
            if (parentPool == null)
            {
                parentPool = new FakeIconPool();
            }

            var fakeIconLists = parentPool.dict_fakeIconIDs_fakeIconLists;

            // The first return for a given id creates that id's list; later returns append to it.
            if (!fakeIconLists.ContainsKey(id))
            {
                fakeIconLists.Add(id, new System.Collections.Generic.List<FakeIcon>());
            }

            fakeIconLists[id].Add(this);
            gameObject.SetActive(false);
        }
    }
}
