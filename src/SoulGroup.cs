/*
 * A pooled visual group of fake souls that trails a creature. InstantiateSoulGroupForCreature
 * reuses a pooled instance, or instantiates a new one at the creature's soul point, then links the
 * creature and tints the souls. Update eases the group toward that point while spinning it.
 * ReturnSoulGroupToPool unlinks both sides and puts the group back in the database's list.
 */
namespace Tallowmere2
{
    using UnityEngine;

    public class SoulGroup : TallowBehaviour
    {
        [Header("SoulGroup")]
        [SerializeField] private Gib_Soul[] fakeSouls;

        [Header("Assigned @ Runtime")]
        public Creature targetCreature;
        public SoulGroupState soulGroupState;

        #region pooling

        public static SoulGroup InstantiateSoulGroupForCreature(Creature targetCreature)
        {
            SoulGroup soulGroup;

            var database = Database.Global;
            var position = (Vector2)targetCreature.body.soulGroupPoint.position;

            var available = database.availableSoulGroups;
            int availableCount = available.Count;
            // Taking the last pooled entry means removing it from the list shifts no other
            // elements.
            if (availableCount > 0)
            {
                int lastIndex = availableCount - 1;
                soulGroup = available[lastIndex];
                available.RemoveAt(lastIndex);

                soulGroup.transform.position = position;
            }
            else
            {
                soulGroup = Instantiate(database.soulGroup, position, Quaternion.identity, Game.Global.soulGroupContainer);
            }

            soulGroup.targetCreature = targetCreature;
            soulGroup.ApplyColors();
            soulGroup.SetActiveIfNeeded();

            return soulGroup;
        }

        #endregion pooling

        public void ApplyColors()
        {
            int colorIndex;
            // Games with one or fewer human players, and creatures with no player, get color index
            // -1. Otherwise the index is the player's position in activeHumanPlayers, and
            // List.IndexOf yields -1 if the player is absent.
            if (game.TotalHumanPlayers <= 1)
            {
                colorIndex = -1;
            }
            else
            {
                var player = targetCreature.player;
                colorIndex = player ? game.activeHumanPlayers.IndexOf(player) : -1;
            }

            foreach (var item in fakeSouls)
            {
                item.ApplyColors(colorIndex);
            }
        }

        private void Update()
        {
            switch (soulGroupState)
            {
                case SoulGroupState.FollowingCreature:
                {
                    float deltaTimeCache = time.deltaTime;

                    // Each frame closes 1.7 × deltaTime of the remaining gap, about 2.8% at 60
                    // fps, so the group lags behind and eases in.
                    transform.position = Vector2.Lerp(transform.position, targetCreature.body.soulGroupPoint.position, 1.7f * deltaTimeCache);

                    float rotationSpeed = 90.0f * deltaTimeCache;
                    transform.Rotate(rotationSpeed, rotationSpeed, rotationSpeed);

                    foreach (var item in fakeSouls)
                    {
                        // The group spins 90 degrees per second on every axis, and each fake
                        // soul's world rotation is then reset, so the souls orbit in position but
                        // stay unrotated.
                        item.transform.rotation = Quaternion.identity;
                    }

                    break;
                }
            }
        }

        public void ReturnSoulGroupToPool()
        {
            if (targetCreature)
            {
                // The creature's back-reference is cleared too, so it does not keep pointing at a
                // pooled group.
                targetCreature.soulGroup = null;
                targetCreature = null;
            }

            db.availableSoulGroups.Add(this);
            gameObject.SetInactiveIfNeeded();
        }
    }
}
