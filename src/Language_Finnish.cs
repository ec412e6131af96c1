/*
 * Finnish overrides that supply the native translator-credit label and the translator names.
 */
namespace Tallowmere2 {
public class Language_Finnish : Language {
public override string NativeString_TranslatedBy {
	get {
		return "Kääntänyt:";
	}
}
public override string[] Translators {
	get {
		return new string[] { "Sami Example" };
	}
}
}
}
