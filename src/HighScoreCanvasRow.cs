/*
 * Drives one row of the high-score table. Once the row is in the canvas's rows list,
 * OnInstantiated takes its position there as index and styles it: an alternating background, a
 * crown and glow for the top three, and a fixed height. SetTextAsHeaders then fills the columns
 * with localized labels, or SetTextForHighScore fills them from a score record or hides them for
 * an empty slot. Colors come from the shared highScoreCanvas. The crown check in
 * SetTextForHighScore reads the index set by OnInstantiated, so that method should run first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Tallowmere2
{
    public class HighScoreCanvasRow : TallowBehaviour
    {
        [Header("HighScoreCanvasRow")]
        public RectTransform rectTransform;

        public Image background;
        public Image topWhiteLine;
        public Image goldGlowLeft;
        
        public Text text_number;
        public Text text_timeElapsed;
        public Text text_roomsCleared;
        public Text text_characterLevel;
        public Text text_enemiesSlain;
        public Text text_date;

        public GameObject greenBorder;
        public GameObject backgroundHeaderGradient;
        
        [Header("Crown")]
        public GameObject crownContainer;
        public Image crown;
        public Sprite crownSprite_silver;
        public Sprite crownSprite_bronze;
        
        [Header("Assigned @ Runtime")]
        public int index = -1;

        public void OnInstantiated()
        {
            goldGlowLeft.SetInactiveIfNeeded();
            topWhiteLine.SetInactiveIfNeeded();
            
            var canvas = game.highScoreCanvas;
            // IndexOf gives -1 when this row is absent from rows; such a row gets the even color
            // and no crown.
            index = canvas.rows.IndexOf( this );
            
            // Only indices up to 9 are tested, so index 11 takes the even color like index 10.
            if( index == 1 || index == 3 || index == 5 || index == 7 || index == 9 )
                background.color = canvas.rowColor_odd;
            else
                background.color = canvas.rowColor_even;
            
            backgroundHeaderGradient.SetInactiveIfNeeded();
            
            if( index == 0 )
            {
                // Index 0 keeps whatever crown sprite the prefab holds; only indices 1 and 2 swap
                // in silver and bronze.
                crownContainer.SetActiveIfNeeded();
                goldGlowLeft.SetActiveIfNeeded();
                goldGlowLeft.color = canvas.goldGlowColor;
                // Only the first row enlarges this font, and no other branch resets it.
                text_roomsCleared.fontSize = 24;
            }
            else if( index == 1 )
            {
                crownContainer.SetActiveIfNeeded();
                crown.sprite = crownSprite_silver;
                goldGlowLeft.SetActiveIfNeeded();
                goldGlowLeft.color = canvas.silverGlowColor;
            }
            else if( index == 2 )
            {
                crownContainer.SetActiveIfNeeded();
                crown.sprite = crownSprite_bronze;
                goldGlowLeft.SetActiveIfNeeded();
                goldGlowLeft.color = canvas.bronzeGlowColor;
            }
            else
            {
                crownContainer.SetInactiveIfNeeded();
            }
            
            // sizeDelta is a struct, so the copy is edited and then written back to change the
            // height to 36.
            var sizeDelta = rectTransform.sizeDelta;
            sizeDelta.y = 36;
            rectTransform.sizeDelta = sizeDelta;
        }

        public void SetTextAsHeaders()
        {
            // A header row shows no rank number.
            text_number.SetInactiveIfNeeded();

            text_timeElapsed.text = GetString( "HighScore_TimeElapsed" );
            text_roomsCleared.text = GetString( "HighScore_RoomsCleared" );
            text_characterLevel.text = GetString( "HighScore_CharacterLevel" );
            text_enemiesSlain.text = GetString( "HighScore_EnemiesSlain" );
            text_date.text = GetString( "HighScore_DateOfDeath" );

            var headerTextColor = game.highScoreCanvas.headerTextColor;
            text_timeElapsed.color = headerTextColor;  
            text_roomsCleared.color = headerTextColor; 
            text_characterLevel.color = headerTextColor;
            text_enemiesSlain.color = headerTextColor;  
            text_date.color = headerTextColor; 
        }

        public void SetTextForHighScore( HighScore score, bool showGreenBorder )
        {
            // The rank is recomputed from the list position rather than read from index, so the
            // row at position 0 shows "1.".
            int number = game.highScoreCanvas.rows.IndexOf( this ) + 1;
            text_number.text = New.StringBuilder( number ).Add( "." ).ToString();

            // A null score means an empty slot: every column, the crown and the glow are hidden.
            if( score == null )
            {
                text_roomsCleared.SetInactiveIfNeeded();
                text_timeElapsed.SetInactiveIfNeeded();
                text_characterLevel.gameObject.SetInactiveIfNeeded();
                text_enemiesSlain.gameObject.SetInactiveIfNeeded();
                text_date.gameObject.SetInactiveIfNeeded();
                crownContainer.SetInactiveIfNeeded();
                goldGlowLeft.SetInactiveIfNeeded();
            }
            else
            {
                text_roomsCleared.text = NumberFormatter.FormatNumber( score.totalRoomsCleared );
                text_roomsCleared.SetActiveIfNeeded();
                
                var timeSpan = TimeSpan.FromSeconds( score.totalSecondsPlayed );
                text_timeElapsed.text = timeSpan.ToHoursMinutesSeconds();
                text_timeElapsed.SetActiveIfNeeded();
                
                // A level of 0 is shown as "??" instead of a number.
                text_characterLevel.text = score.characterLevel == 0 ? "??" : NumberFormatter.FormatNumber( score.characterLevel );
                text_characterLevel.SetActiveIfNeeded();
                
                text_enemiesSlain.text = NumberFormatter.FormatNumber( score.totalEnemiesSlain );
                text_enemiesSlain.SetActiveIfNeeded(); 
                
                var dateOfDeath = App.UnixTimestampToDateTime( score.unixTimestamp_dateDied );
                text_date.text = dateOfDeath.ToString( "yyyy-MM-dd" );
                text_date.SetActiveIfNeeded();

                // Brings the crown and glow back for the top three after a previous empty-slot
                // call hid them. An index of -1 also passes this test.
                if( index <= 2 )
                {
                    crownContainer.SetActiveIfNeeded();
                    goldGlowLeft.SetActiveIfNeeded();
                }
            }

            // The border is set either way, so a row drawn again drops an earlier highlight.
            greenBorder.SetActiveAsNeeded( showGreenBorder );
        }
    }
}
