/*
 * Defines filters for menu categories: each one gives a display name and one selection criterion.
 * The base Filter returns a neutral value for every criterion. Each subclass overrides Name and
 * only the one criterion it holds, so code reading a filter gets Null, 0, None or null for
 * everything else.
 */
using UnityEngine;

namespace Tallowmere2
{

	public class Filter : TallowClass
	{
		/// <summary>
		/// FilterGroup's constructor sets this for each filter in its array.
		/// </summary>
		public FilterGroup parentFilterGroup;

		public virtual string Name {
			get { return "<Filter.Name>"; }
		}

		public virtual VersionStruct VersionStruct {
			get { return null; }
		}

		public virtual GameSetupMode GameSetupMode {
			get { return GameSetupMode.Null; }
		}

		public virtual byte PlayerCount {
			get { return 0; }
		}

		public virtual GameModeID GameModeID {
			get { return GameModeID.Null; }
		}

		public virtual LeaderboardAttackMode AttackMode {
			get { return LeaderboardAttackMode.None; }
		}

		public virtual ushort RoomTarget {
			get { return 0; }
		}

		public virtual LeaderboardScope LeaderboardScope {
			get { return LeaderboardScope.Null; }
		}

		public virtual TaskStatus TaskStatus {
			get { return Tallowmere2.TaskStatus.Null; }
		}

		public virtual CategoryItemGroup CategoryItemGroup {
			get { return null; }
		}

	}

	public class Filter_CategoryItemGroup : Filter
	{
		private CategoryItemGroup categoryItemGroup;

		public Filter_CategoryItemGroup(CategoryItemGroup newGroup)
		{
			categoryItemGroup = newGroup;
		}

		public override string Name
		{
			get {
				// When the group is missing or tests false, the filter shows the localised "Any"
				// label.
				if (!categoryItemGroup)
				{
					return GetString("Achievement_Any");
				}
				return categoryItemGroup.LocalisedString;
			}
		}

		public override CategoryItemGroup CategoryItemGroup
		{
			get { return categoryItemGroup; }
		}
	}

	public class Filter_GameMode : Filter
	{
		private GameModeID gameModeID;

		public Filter_GameMode(GameModeID newGameModeID)
		{
			gameModeID = newGameModeID;
		}

		/// <summary>
		/// Shows the same Regular label whatever gameModeID holds.
		/// </summary>
		public override string Name
		{
			get { return GetString("GameMode_Regular"); }
		}

		public override GameModeID GameModeID
		{
			get { return gameModeID; }
		}

	}

	public class Filter_PlayerMode : Filter
	{
		private GameSetupMode gameSetupMode;
		private byte playerCount;

		public Filter_PlayerMode(GameSetupMode newGameSetupMode, byte newPlayerCount)
		{
			gameSetupMode = newGameSetupMode;
			playerCount = newPlayerCount;
		}

		/// <summary>
		/// Singleplayer shows its label alone. Otherwise it shows the mode label, a colon, then the
		/// player-count text. For example, CouchCoop with 3 players gives the couch label, ": ",
		/// and the players text with 3 in place of "[number]".
		/// </summary>
		public override string Name
		{
			get
			{
				if (gameSetupMode == GameSetupMode.Singleplayer)
				{
					return GetString("Play_Singleplayer");
				}

				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				if (this.gameSetupMode == GameSetupMode.CouchCoop)
				{
					sb.Add(GetString("Play_CouchCoop"));
				}
				else
				{
					// Any mode that is neither Singleplayer nor CouchCoop, including Null, gets
					// the online label.
					sb.Add(GetString("Play_OnlineCoop"));
				}
				sb.AddColonAndSpace();
				sb.Add(GetString("HighScore_XPlayers"));
				sb.Replace("[number]", this.playerCount);
				return sb.ToString();
			}
		}

		public override GameSetupMode GameSetupMode
		{
			get { return gameSetupMode; }
		}

		public override byte PlayerCount
		{
			get { return playerCount; }
		}
	}

	public class Filter_Version : Filter
	{
		private VersionStruct versionStruct;

		public Filter_Version(VersionStruct newVersionStruct)
		{
			versionStruct = newVersionStruct;
		}

		public override string Name
		{
			get { return versionStruct.GetString_BigDotMediumDotX(); }
		}

		public override VersionStruct VersionStruct
		{
			get { return this.versionStruct; }
		}
	}

	public class Filter_AttackMode : Filter
	{
		private LeaderboardAttackMode attackMode;
		private ushort roomTarget;

		public Filter_AttackMode(LeaderboardAttackMode newAttackMode, ushort newRoomTarget)
		{
			attackMode = newAttackMode;
			roomTarget = newRoomTarget;
		}

		/// <summary>
		/// Any mode other than RoomAttack shows the speedrun label with "[x]" replaced by
		/// roomTarget; for example, 10 gives the 10-room speedrun text.
		/// </summary>
		public override string Name
		{
			get
			{
				if (attackMode == LeaderboardAttackMode.RoomAttack)
				{
					return GetString("GameMode_RoomAttack");
				}
				return New.StringBuilder(GetString("GameMode_XRoomSpeedrun")).Replace("[x]", roomTarget).ToString();
			}
		}

		public override LeaderboardAttackMode AttackMode
		{
			get { return attackMode; }
		}

		public override ushort RoomTarget
		{
			get { return roomTarget; }
		}
	}

	public class Filter_LeaderboardScope : Filter
	{
		private LeaderboardScope scope;

		public Filter_LeaderboardScope(LeaderboardScope newScope)
		{
			scope = newScope;
		}

		/// <summary>
		/// Scopes other than Global and GlobalAroundUser, including Null, show the friends label.
		/// </summary>
		public override string Name
		{
			get
			{
				if (scope == LeaderboardScope.Global)
				{
					return GetString("Leaderboards_Global_Top");
				}

				if (scope == LeaderboardScope.GlobalAroundUser)
				{
					return GetString("Leaderboards_Global_Nearby");
				}

				return GetString("Leaderboards_Friends");
			}
		}

		public override LeaderboardScope LeaderboardScope
		{
			get { return scope; }
		}
	}

	public class Filter_TaskStatus : Filter
	{
		private TaskStatus status;

		public Filter_TaskStatus(TaskStatus newStatus)
		{
			status = newStatus;
		}

		/// <summary>
		/// Any status that is neither NotYetCompleted nor Completed shows the "Any" label.
		/// </summary>
		public override string Name
		{
			get
			{
				if (status == Tallowmere2.TaskStatus.NotYetCompleted)
				{
					return GetString("Achievement_NotYetEarned_Caps");
				}
				else if (status == Tallowmere2.TaskStatus.Completed)
				{
					return GetString("Achievement_Earned");
				}
				else
				{
					return GetString("Achievement_Any");
				}
			}
		}

		public override TaskStatus TaskStatus
		{
			get { return status; }
		}
	}

}
