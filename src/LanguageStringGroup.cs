/*
 * Groups language strings under one named object and records whether that group's strings are
 * ready for translation.
 */
using UnityEngine;

namespace Tallowmere2
{
public class LanguageStringGroup : TallowBehaviour
{
	[Header("Language String Group")]
	public	TranslationStatus	translationStatus;
	[TextArea(1, 20)]
	public	string				notes;

	public string Name { get { return gameObject.name; } }

	public bool IsReadyForTranslation { get { return translationStatus == TranslationStatus.ReadyForTranslation; } }
}
}
