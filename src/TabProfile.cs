/*
 * Holds one tab's settings: ID, sprite, localised name, child category and an optional custom
 * width. It also has two checks that rule out the leaderboards tab on platforms without a
 * leaderboard entry fetcher, and the merchant buy-back tab while online.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class TabProfile : TallowBehaviour
    {
               [HeaderAttribute( "Tab Profile" )]
        public TabID            tabID;
        public Sprite           sprite;
        public LanguageString   languageString_name;
        public Category         childCategory;
        /// <summary>
        /// 0 means no custom width; Tab.GetWidth uses this value only when it is above zero.
        /// </summary>
        public ushort           customWidth;

        public bool IsAllowedOnCurrentPlatform
        {
            get
            {
                // Every tab ID other than Leaderboards is allowed here.
                if( this.tabID == TabID.Leaderboards &&
                    !this.platform.leaderboardEntryFetcher )
                { 
                    return false;
                }
                return true;
            }
        }

        public bool IsAllowed
        {
            get
            {
                // This matches TabGroup.RebuildMerchantTabs, which removes the same buy-back tab
                // while online.
                if( this.tabID == TabID.Merchant_Buyback &&
                    this.device.IsOnline )
                { 
                    return false;
                }
                return true;
            }
        }
    }
}
