/*
 * Overrides the native text members of Language for one language, and returns a new one-entry
 * translators array on every call.
 */
namespace Tallowmere2
{
public class Language_ChineseSimplified : Language
{
	public override string NativeString_TranslatedBy { get { return "翻译人："; } }

	public override string[] Translators { get { return new string[] { "Silver Lantern Localisation" }; } }

	public override string EarlyAccess { get { return "抢先体验"; } }
}
}
