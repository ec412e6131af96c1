/*
 * Pooled decal instance that knows its DecalGroup and, optionally, the dungeon room object it
 * belongs to. The fader index and sprite list are used by the DecalFader.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Decal : MonoBehaviour
    {
        [Header("Decal")]
        public DecalID id;
        public DecalGroup decalGroup;
        public DungeonRoomObject parentDungeonRoomObject;

        [Header("Decal Fader Stuff")]
        public ushort decalFaderIndex = 0;
        public SpriteRenderer[] spriteRenderersForDecalFader;
        private DecalFaderComponent decalFaderComponent;
        public DecalFaderComponent DecalFaderComponent
        {
            get
            {
                // The fader component is added and initialised only on first access, so a decal
                // that never fades never carries one.
                if (!decalFaderComponent)
                {
                    decalFaderComponent = gameObject.AddComponent<DecalFaderComponent>();
                    decalFaderComponent.InitForDecal(this);
                }

                return decalFaderComponent;
            }
        }



        public void ReturnToGroup()
        {
            decalGroup.ReturnDecalToGroup(this);
            // Uses the backing field, so returning a decal that never faded does not create a
            // component just to reset it.
            decalFaderComponent?.OnDecalReturnedToPool();
        }
    }
}
