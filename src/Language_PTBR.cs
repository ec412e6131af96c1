/*
 * Language overrides with Portuguese text: translator credit, early-access text, a refresh-button
 * width of 228, and a line break in unlock sentences.
 */
using System.Text;

namespace Tallowmere2 {
public class Language_PTBR : Language {
public override void ModifyCharacterClassUnlockSentenceForQuasiModalCanvas (StringBuilder sb) {
	// Each " na Sala " occurrence has its leading space turned into a line break, so the room
	// phrase starts a new line on the quasi-modal canvas.
	sb.Replace(" na Sala ", "\nna Sala ");
}
public override float CanvasMenu_RefreshButtonWidth {
	get {
		return 228f;
	}
}
public override string NativeString_TranslatedBy {
	get {
		return "Traduzido por:";
	}
}
public override string[] Translators {
	get {
		return new string[] { "Joao Exemplo" };
	}
}
public override string EarlyAccess {
	get {
		return "Acesso antecipado";
	}
}
}
}
