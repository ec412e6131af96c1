using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2 {
	/// <summary>
	/// A single global instance kept across scene loads that maps each track id to its track.
	/// </summary>
	public class MusicDatabase : TallowBehaviour {
		public static MusicDatabase Global;
		
		[Header("Music Database")]
		public Transform[] containers; // This is a list of containers we grab music tracks from
		
		Dictionary<MusicTrackID, MusicTrack> dict_musicTracks = new Dictionary<MusicTrackID, MusicTrack>();


		void Awake() {
			// A second copy destroys itself, so the first one loaded stays the one global
			// instance.
			if (Global) {
				Destroy(gameObject);
				return;
			}
			
			Global = this;
			DontDestroyOnLoad(gameObject);
			
			// Query all music tracks in containers. Store in dictionary.
			foreach (Transform container in containers) {
				foreach (Transform childTransform in container) {
					var musicTrack = childTransform.GetComponent<MusicTrack>();
					// Every direct child needs a MusicTrack with a unique id. Dictionary.Add
					// throws on a duplicate id.
					dict_musicTracks.Add(musicTrack.id, musicTrack);
				}
			}
		}
		
		public MusicTrack GetMusicTrack(MusicTrackID trackID) {
			// Throws KeyNotFoundException for an id that is not registered.
			return dict_musicTracks[trackID];
		}
	}
}
