/*
 * An ordered list of tab profiles plus a title. The title can be prefixed with the current
 * player's name when several humans are playing. Other code removes tabs by ID, and a merchant
 * buy-back tab is added or removed depending on whether the device is offline.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
    public class TabGroup : TallowBehaviour
    {
        public  List<TabProfile> tabProfiles = new List<TabProfile>();
                [HeaderAttribute( "Canvas Menu Tab Group" )]
        public  LanguageString   languageString_title;
        public  bool             includePlayerNameInTitle;

        public string TabGroupName
        {
            get
            {
                // The player-name prefix is added only when the flag is set and more than one
                // human player exists. With one player, the plain localised title is returned.
                if( this.includePlayerNameInTitle &&
                    this.game.TotalHumanPlayers > 1 )
                { 
                    return ( New.StringBuilder( this.canvasMenu.CurrentPlayer.Name ).Add( " <size=17><color=#59aebf>►</color></size> " ).Add( this.languageString_title.LocalisedString ) ).ToString();
                }
                else
                { 
                    return this.languageString_title.LocalisedString;
                }
            }
        }

        public void RemoveTabProfile( TabID tabID )
        {
            var tabProfiles = this.tabProfiles;

            // Removes only the first profile whose ID matches. If none match, the list is left as
            // it was.
            for( byte i = 0; i < tabProfiles.Count; ++ i )
            {
                var profile = tabProfiles[ i ];
                if( profile.tabID == tabID )
                {
                    tabProfiles.RemoveAt( i );
                    break;
                }
            }
        }

        public void RebuildMerchantTabs()
        {
            var tabProfiles = this.tabProfiles;
            var tabProfile = this.db.tabProfile_merchant_buyback;
            // Offline, the buy-back tab is added once; the Contains check keeps repeated rebuilds
            // from adding it twice. Online, it is removed, and Remove does nothing if the tab is
            // absent.
            if( this.device.IsOffline )
            {
                if( !tabProfiles.Contains( tabProfile ) )
                { 
                    tabProfiles.Add( tabProfile );
                }
            }
            else
            { 
                tabProfiles.Remove( tabProfile );
            }
        }
    }
}
