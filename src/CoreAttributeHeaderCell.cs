/*
 * Shows a header LanguageString at fancy header size 18 and re-renders it when the language
 * changes; SetLanguageString must run first, since languageString starts unset.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Tallowmere2
{
public class CoreAttributeHeaderCell : CoreAttributeCell
{
    [Header("CoreAttributeHeaderCell")]
    public Text text;

    [Header("Assigned @ Runtime")]
    private LanguageString languageString;

    public void SetLanguageString(LanguageString newLanguageString)
    {
        languageString = newLanguageString;
        UpdateHeaderText();
    }
    private void UpdateHeaderText()
    {
        text.text = languageString.LocalisedString.WithFancyHeaderSizes(18);
    }
    public override void OnLanguageChanged()
    {
        UpdateHeaderText();
    }
}
}
