/*
 * Asset data looked up per attribute id: description and header strings, icon sprite, icon y
 * offset and fade tint.
 */
using UnityEngine;
namespace Tallowmere2
{
public class CoreAttributeProfile : TallowBehaviour
{
	[Header("Core Attribute Profile")]
	public CoreAttributeID id;
	public LanguageString languageString_description;
    public Sprite sprite;
    public sbyte spriteYOffset;
    public Color fadeColor;

    [Header("Header")]
    public LanguageString languageString_header;
}
}
