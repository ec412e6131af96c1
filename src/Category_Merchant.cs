/*
 * Category for a merchant encounter; merchant is assigned at runtime and supplies Name, and the
 * merchant tabs read it via game.category_merchant.
 */
using UnityEngine;

namespace Tallowmere2
{
    public class Category_Merchant : Category
    {
        [Header("Assigned @ Runtime")]
        public Creature merchant;
        public bool isDirty;


        public override CategoryID ID => CategoryID.Merchant;
        public override string Name => merchant.body.Name;
        public override string BackString => GetString("COMMON_Leave");
    }
}
