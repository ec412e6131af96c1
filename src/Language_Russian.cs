/*
 * Russian overrides that supply the native translator-credit label, a translator credit and the
 * early-access text.
 */
namespace Tallowmere2 {
public class Language_Russian : Language {
public override string NativeString_TranslatedBy {
	get {
		return "Автор перевода:";
	}
}
public override string[] Translators {
	get {
		return new string[] { "Ivan Primer" };
	}
}
public override string EarlyAccess {
	get {
		return "Ранний доступ";
	}
}
}
}
