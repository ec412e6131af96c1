/*
 * Loads an InputActionRecording from a .bytes file in the streaming assets folder.
 */
namespace Tallowmere2
{
	public class StreamingAssets
	{
		public static InputActionRecording GetInputActionRecording(string assetID)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb = sb.Add(UnityEngine.Application.streamingAssetsPath).Add("/").Add(assetID).Add(".bytes");
			string path = sb.ToString();
			// Reads the whole file into a NetDataReader. If the file is missing it logs an error
			// and returns null, so callers must check.
			if (System.IO.File.Exists(path))
				return new InputActionRecording(new LiteNetLib.Utils.NetDataReader(System.IO.File.ReadAllBytes(path)));
			else
			{
				UnityEngine.Debug.LogError("ERROR: Failed to get InputActionRecording, file does not exist: " + path);
				return null;
			}
		}
	}
}
