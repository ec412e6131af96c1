/*
 * Speech volume option kept in local settings with a default byte of 10; a change sets the speech
 * audio volume to ByteAmount / 10, so 10 gives 1.0 and 5 gives 0.5.
 */
namespace Tallowmere2
{
	public class Option_SpeechVolume : Option
	{
		protected override byte DefaultByteAmount => 10;
		public override string LocalSettingsKey => "SpeechVolume";
		public override bool UsesOptionsFile => false;

		protected override void _OnChanged() => game.speechPlayer.audioSource.volume = ByteAmount / 10f;
	}
}
