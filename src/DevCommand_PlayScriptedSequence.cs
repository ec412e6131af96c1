/*
 * Instantiates the configured sequence prefab and starts it at the world origin with no blessing.
 * The label shows the prefab's id.
 */
using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	public class DevCommand_PlayScriptedSequence : DevCommand
	{
		public ScriptedSequence sequencePrefab;

		public override string Name
		{
			get
			{
				StringBuilder stringBuilder = new StringBuilder();
				stringBuilder.Add(GetString("DevCommand_PlayScriptedSequence")).AddColonAndSpace();
				stringBuilder.Add((object)sequencePrefab.id);
				return stringBuilder.ToString();
			}
		}

		public override void _OnExecute()
		{
			// Each run creates a new instance, and earlier ones are not removed here.
			ScriptedSequence scriptedSequence = GameObject.Instantiate(this.sequencePrefab);
			scriptedSequence.OnStart(Vector2.zero, BlessingID.Null, null);
		}
	}
}
