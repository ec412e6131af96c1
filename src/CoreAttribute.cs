/*
 * Base for stat entries shown in menus. Subclasses override ID, the name texts and two
 * recalculation hooks, which do nothing here. In the subclasses shown, HardRecalculate refilters
 * the tracker's alterants and SoftRecalculate re-sums the kept ones. The base looks up a profile
 * asset by ID once and reads its localized description.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Tallowmere2
{
public class CoreAttribute : TallowClass
{
    public List<Alterant> alterants = new List<Alterant>();
    private CoreAttributeProfile profile;

    public virtual CoreAttributeID ID
    {
        get
        {
            return CoreAttributeID.Null;
        }
    }
    public virtual string Name
    {
        get
        {
            return "<CoreAttribute.Name>";
        }
    }
    public virtual string NameWithDynamicValue
    {
        get
        {
            return "<CoreAttribute.NameWithDynamicValue>";
        }
    }
    public virtual void HardRecalculate(List<Alterant> trackerAlterants, IAlterantUser alterantUser)
    {

    }
    public virtual void SoftRecalculate(IAlterantUser alterantUser)
    {

    }
    public virtual string BasicDescriptionValue
    {
        get
        {
            return "<CoreAttribute.BasicDescriptionValue>";
        }
    }
    public CoreAttributeProfile Profile
    {
        get
        {
            // Looked up on first access and cached; the lookup uses whatever ID the subclass
            // returns.
            if (profile == null)
            {
                profile = db.GetCoreAttributeProfile(ID);
            }
            return profile;
        }
    }
    public virtual string Description
    {
        get
        {
            CoreAttributeProfile profile = Profile;
            // Falls back to placeholder text when the profile has no description string set.
            if (profile.languageString_description)
            {
                return profile.languageString_description.LocalisedString;
            }
            else
            {
                return "<CoreAttribute.Description>";
            }
        }
    }
}
}
