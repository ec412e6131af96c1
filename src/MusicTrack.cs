/*
 * Names a music clip by ID. If no clip is set here, tracks outside the MusicDatabase scene borrow
 * the clip registered under the same ID there.
 */
using UnityEngine;

namespace Tallowmere2 {
	public class MusicTrack : TallowBehaviour {
		
		[Header("Music Track")]
		public MusicTrackID id;
		public MusicTrackParentScene parentScene;
		[SerializeField] AudioClip audioClip;
		
		public void PlayMusicTrack() {
			game.musicPlayer.PlayMusicTrack(this);
		}

		public AudioClip AudioClip {
			get {
				if (audioClip) return audioClip;
				if (parentScene != MusicTrackParentScene.MusicDatabase) return MusicDatabase.Global.GetMusicTrack(id).AudioClip;
				return null;
			}
		}
	}
}
