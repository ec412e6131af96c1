/*
 * Fills a menu cell from either a core attribute or a blessing. Both paths first apply the current
 * language's title font size, which OnLanguageChanged reapplies. Attributes also take the
 * profile's sprite, vertical offset and fade colour. Blessings hide the image and fade and instead
 * clone a fake blessing icon under the image transform.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Tallowmere2
{
public class CoreAttributeContainerCell : CoreAttributeCell
{
    [Header("Cell")]
    public Text text_name;
    public Text text_description;
    public Image image;
    public RectTransform bottomPoint;
    public RectTransform spriteRectTransform;
    public Image fade;

    public override RectTransform BottomPoint
    {
        get
        {
            return bottomPoint;
        }
    }
    public override void SetData(CoreAttribute coreAttribute)
    {
        SetTitleSize();
        text_name.text = coreAttribute.NameWithDynamicValue;
        text_description.text = coreAttribute.Description;

        // Stuff that only exists for core attributes
        CoreAttributeProfile profile = coreAttribute.Profile;
        image.sprite = profile.sprite;

        // Sprite - position
        spriteRectTransform.anchoredPosition = new Vector2(0, 1 + profile.spriteYOffset);

        // Sprite - fade
        fade.color = profile.fadeColor;
        fade.EnableBehaviourIfNeeded();
    }
    public void SetData(Blessing blessing)
    {
        SetTitleSize();
        text_name.text = blessing.Name;
        text_description.text = blessing.Description;

        // Do not show a blessing image, since we also want to show the fake blessing icon
        image.enabled = false;
        fade.enabled = false;

        // An icon is cloned only when the menu's dictionary has one for this blessing ID; it is
        // placed at the image's local origin.
        if (canvasMenu.dict_fakeBlessingIcons.ContainsKey(blessing.ID))
        {
            FakeBlessingIcon instance = Instantiate(canvasMenu.dict_fakeBlessingIcons[blessing.ID], image.transform);
            instance.transform.localPosition = Vector3.zero;
            instance.SetActiveIfNeeded();
        }
    }
    private void SetTitleSize()
    {
        // A language size of zero or less falls back to 19, so 0 gives 19 while 22 stays 22.
        sbyte fontSize = (game.CurrentLanguage.coreAttributeCellTitleFontSize <= 0)
            ? (sbyte)19
            : game.CurrentLanguage.coreAttributeCellTitleFontSize;
        text_name.fontSize = fontSize;
    }
    public override void OnLanguageChanged()
    {
        SetTitleSize();
    }
}
}
