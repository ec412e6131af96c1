/*
 * French overrides: native translator-credit label, translator names, early-access text, and a
 * refresh-button width of 230 for the canvas menu.
 */
namespace Tallowmere2 {
public class Language_French : Language {
public override string NativeString_TranslatedBy {
	get {
		return "Traduit par:";
	}
}
public override string[] Translators {
	get {
		return new string[] { "Jean Exemple" };
	}
}
public override float CanvasMenu_RefreshButtonWidth {
	get {
		return 230f;
	}
}
public override string EarlyAccess {
	get {
		return "Accès anticipé";
	}
}
}
}
