/*
 * Base component for a game mode. It holds the mode ID, a localised name and description, and an
 * item group. Display text goes through public properties that forward to protected virtual ones,
 * which subclasses can replace. Room sequence population has to be overridden, because the base
 * version only logs an error.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class GameMode : TallowBehaviour
    {
        [Header("Game Mode")]
        public GameModeID id;
        public LanguageString languageString_name;
        public LanguageString languageString_description;
        public CategoryItemGroup itemGroup;

        public virtual void PopulateGameStructWithRoomSequences(GameStruct gameStruct, SeedFactory seedFactory)
        {
            Debug.LogError("ERROR: PopulateGameStructWithRoomSequences has not been overridden for " + gameObject.name);
        }

        public string Name => _Name;
        protected virtual string _Name => languageString_name.LocalisedString;

        public string Subtitle => _Subtitle;
        protected virtual string _Subtitle => null;

        public string SmallDescription => _SmallDescription;
        protected virtual string _SmallDescription => languageString_description.LocalisedString;

        public string CategoryItemName => Name;
    }
}
