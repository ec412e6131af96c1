/*
 * Fills one leaderboard row with rank, avatar, name, score and elapsed time, then shows the row.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Tallowmere2 {
public class CanvasMenuItemLeaderboardEntryContainer : TallowBehaviour {
	[Header("Leaderboard Entry Container")]
	public Text text_rank; // E.g. 99.
	public Image image_userAvatar;
	public Text text_username;
	public Text text_score;
	public Text text_timeElapsed;

	void Start () {
		// The avatar is drawn mirrored vertically.
		image_userAvatar.transform.localScale = new Vector3(1f, -1f, 1f);
	}
	
	public void ImportLeaderboardEntry (LeaderboardEntry entry) {
		// The rank is formatted and followed by the current language's period.
		text_rank.text = NumberFormatter.FormatNumber(entry.globalRank).StringBuilder().Add(game.CurrentLanguage.period).ToString();
		image_userAvatar.sprite = entry.UserAvatar;
		text_username.text = entry.Username;
		
		int scoreNumber, secondsElapsed;
		// In time-attack mode, the score column shows the leaderboard's room target and the
		// entry's score counts as elapsed seconds. For example, a target of 10 and a score of 754
		// show 10, with the time taken from 754 seconds.
		if (entry.leaderboard.attackMode == LeaderboardAttackMode.TimeAttack) {
			scoreNumber = entry.leaderboard.roomTarget;
			secondsElapsed = entry.score;
		} else {
			scoreNumber = entry.score;
			secondsElapsed = entry.secondsElapsed;
		}

		text_score.text = NumberFormatter.FormatNumber(scoreNumber);
		// A time of zero or less is shown as two dashes.
		if (secondsElapsed <= 0)
			text_timeElapsed.text = "--";
		else
			text_timeElapsed.text = secondsElapsed.ToHoursMinutesSeconds();
		SetActiveIfNeeded();
	}
}}
