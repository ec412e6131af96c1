/*
 * Korean overrides that supply the native translator-credit label and a translator credit.
 */
namespace Tallowmere2 {
public class Language_Korean : Language {
public override string NativeString_TranslatedBy {
	get {
		return "역자:";
	}
}
public override string[] Translators {
	get {
		return new string[] { "Translator Team" };
	}
}
}
}
