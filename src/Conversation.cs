/*
 * Holds the sentences of one conversation, each built from a localized string ID, in order and
 * read by index, plus an input-restriction flag and an optional action for when it ends.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Tallowmere2
{
[System.Serializable]
public class Conversation : TallowClass
{
	[Header("Conversation")]
    [SerializeField]
    List<Sentence> sentences = new List<Sentence>();
    public bool restrictInput = true;
    public Action actionOnEnd;

    public void AddStringID(string stringID)
    {
        string text = GetString(stringID);
        sentences.Add(new Sentence(text));
    }
    public Sentence GetSentence(int index)
    {
        return sentences[index];
    }
    public int GetIndexOfSentence(Sentence sentence)
    {
        return sentences.IndexOf(sentence);
    }
    public int TotalSentences
    {
        get
        {
            return sentences.Count;
        }
    }
}
}
