/*
 * German overrides. The translator array is built on first read, cached in _translators, and the
 * same instance is returned after that.
 */
namespace Tallowmere2 {
public class Language_German : Language {
string[] _translators;
public override string NativeString_TranslatedBy {
	get {
		return "Übersetzt von:";
	}
}
public override string[] Translators {
	get {
		if (_translators == null) {
			_translators = new string[] { "TranslatorA", "TranslatorB", "TranslatorC", "TranslatorD" };
		}
		return _translators;
	}
}
}
}
