/*
 * Looks up the configured blessing in the database and grants it to the current game struct, then
 * logs its ID to the Unity console. The label reads the blessing's name.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_ReceiveBlessing : DevCommand
	{
		[UnityEngine.Header("Receive Blessing")]
		public BlessingID blessingID;

		public override string Name
		{
			get
			{
				System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
				stringBuilder.Add(GetString("DevCommand_ReceiveBlessing")).AddColonAndSpace();

				Blessing blessing = db.GetBlessing(blessingID);
				stringBuilder.Add(blessing.Name);

				return stringBuilder.ToString();
			}
		}

		public override void _OnExecute()
		{
			// Filled as an out value by ReceiveBlessing and not read afterwards.
			KittenShelfStruct kittenShelfStruct;
			Blessing blessing = db.GetBlessing(blessingID);
			game.currentGameStruct.ReceiveBlessing(blessing, out kittenShelfStruct);

            Debug.Log("Received blessing: " + blessingID);
		}
	}
}
