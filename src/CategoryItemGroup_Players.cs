/*
 * A group label that appends the assigned GameStruct's current player count and player limit to
 * the localised name. For example, 3 players with a limit of 8 gives "name – 3/8".
 */
using UnityEngine;

namespace Tallowmere2
{
    public class CategoryItemGroup_Players : CategoryItemGroup
    {
        public GameStruct gameStruct;

        public override string LocalisedString
        {
            get
            {
                return New.StringBuilder(languageString_name.LocalisedString)
                    .Add(" – ")
                    .Add(gameStruct.netIDDatabase.playerStructs.Count)
                    .Add("/")
                    .Add(gameStruct.playerLimit)
                    .ToString();
            }
        }
    }
}
