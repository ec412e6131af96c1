/*
 * Marker profile; GibContainer tags head gibs of elite corpses by this type.
 */
namespace Tallowmere2
{
    public class GibProfile_Head : GibProfile
    {
        
    }
}
