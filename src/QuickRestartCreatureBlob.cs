/*
 * Bundles a creature body ID and a character class ID into one value, set together through the
 * constructor.
 */
using UnityEngine;

namespace Tallowmere2
{
    public struct QuickRestartCreatureBlob
    {
        public CreatureBodyID   creatureBodyID;
        public CharacterClassID characterClassID;

        public QuickRestartCreatureBlob(CreatureBodyID newCreatureBodyID, CharacterClassID newCharacterClassID)
        {
            creatureBodyID   = newCreatureBodyID;
            characterClassID = newCharacterClassID;
        }
    }
}
