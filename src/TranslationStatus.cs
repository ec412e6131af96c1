namespace Tallowmere2
{
	/// <summary>
	/// Signed byte so Uncertain and DoNotTranslate can be negative; ReadyForTranslation is zero,
	/// the default.
	/// </summary>
	public enum TranslationStatus : sbyte
	{
		ReadyForTranslation,
		/// <summary>
		/// we need a translator to determine if the string needs to be translated or not
		/// </summary>
		Uncertain = -1,
		DoNotTranslate = -100,
	}
}
