/*
 * Base menu cell for a core attribute: empty data and language hooks plus a null bottom anchor,
 * all for subclasses to override.
 */
using UnityEngine;
namespace Tallowmere2
{
public class CoreAttributeCell : TallowBehaviour
{
    public virtual RectTransform BottomPoint
    {
        get
        {
            return null;
        }
    }
    public virtual void SetData(CoreAttribute coreAttribute)
    {

    }
    public virtual void OnLanguageChanged()
    {

    }
}
}
