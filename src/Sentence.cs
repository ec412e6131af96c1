/*
 * Pairs a line of text with the sound to play alongside it; the one-argument constructor sets the
 * sound to None.
 */
using UnityEngine;

namespace Tallowmere2
{
    [System.Serializable]
    public struct Sentence
    {
        public string theString;
        public SentenceSound sound;

        public Sentence(string newString)
        {
            theString = newString;
            sound  = SentenceSound.None;
        }

        public Sentence(string newString, SentenceSound newSound)
        {
            theString = newString;
            sound = newSound;
        }
    }
}
