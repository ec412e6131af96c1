/*
 * Starts a quick transition to the configured room number through the current room's eastern
 * corridor, found in that room's net ID database.
 */
namespace Tallowmere2
{
	public class DevCommand_WarpToRoomNumber : DevCommand
	{
		[UnityEngine.Header("DevCommand_WarpToRoomNumber")]
		public ushort roomNumber;

		public override string Name
		{
			get
			{
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				stringBuilder.Add(GetString("DevCommand_WarpToRoomNumber")).AddColonAndSpace().Add(roomNumber);
				return stringBuilder.ToString();
			}
		}

		public override void _OnExecute()
		{
			DungeonRoomStruct dungeonRoomStruct = game.currentGameStruct.CurrentDungeonRoomStruct;
			NetID netID = dungeonRoomStruct.parentNetIDDatabase.GetEasternCorridorStructForDungeonRoom(dungeonRoomStruct.netID).netID;
			// Passed as named locals: forceCennox on, overrideDebounce off.
			bool forceCennox = true;
			bool overrideDebounce = false;
			game.dungeonRoomTransitioner.BeginTransitioningToRoom(
				netID,
				roomNumber,
				LoadingSpeed.Quick,
				forceCennox,
				overrideDebounce
			);
		}
	}
}
