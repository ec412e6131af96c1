/*
 * Declares the category for hosting a personal server; it overrides only its ID.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Category_Network_HostPersonalServer : Category
    {
        public override CategoryID ID
        {
            get { return CategoryID.Network_HostPersonalServer; }
        }
    }
}
