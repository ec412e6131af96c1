/*
 * English overrides: break weapon-unlock sentences before " in Room" and supply the
 * translator-credit label.
 */
using System.Text;

namespace Tallowmere2 {
public class Language_English : Language {
public override void ModifyWeaponUnlockSentenceForQuasiModalCanvas (StringBuilder sb) {
	sb.Replace(" in Room", "\nin Room");
}
public override string NativeString_TranslatedBy {
	get {
		return "Translated by:";
	}
}
}
}
