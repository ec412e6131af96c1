/*
 * Maps language IDs to audio clips when the component wakes. A track queues itself on the speech
 * player only when it has a clip for the current language.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tallowmere2
{
	public class SpeechTrack : TallowBehaviour
	{
		[Header("Speech Track")]
		public Struct_LanguageID_AudioClip[] array_languageIDs_audioClips;

		[Header("Assigned @ Runtime")]
		private Dictionary<LanguageID, AudioClip> dict_languageIDs_audioClip = new Dictionary<LanguageID, AudioClip>();

		void Awake()
		{
			// Dictionary.Add throws if two entries share a language ID.
			foreach( var entry in array_languageIDs_audioClips )
			{
				dict_languageIDs_audioClip.Add( entry.languageID, entry.audioClip );
			}
		}

		public void PlaySpeechTrack()
		{
			if( dict_languageIDs_audioClip.ContainsKey( game.CurrentLanguage.id ) )
			{
				game.speechPlayer.QueueSpeechTrack( this );
			}
		}

		public AudioClip GetAudioClipForLanguage( LanguageID languageID )
		{
			// Returns null when no clip exists for the language.
			if( dict_languageIDs_audioClip.ContainsKey( languageID ) )
			{
				return dict_languageIDs_audioClip[languageID];
			}
            else
            {
				return null;
            }
		}
	}
}
