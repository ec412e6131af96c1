using UnityEngine;

namespace Tallowmere2
{
    /// <summary>
    /// Online, a purchase is asked of the host. This state stays on the stack until the answer
    /// comes: the purchase message for the same item, or a failed transaction, removes it.
    /// </summary>
    public class GameState_PurchasingItemFromMerchantOnline : GameState
    {
        [Header("Assigned @ Runtime")]
        public NetID itemNetID;

        public void BeginTransaction(NetID itemNetID, NetID creatureNetID)
        {
            // Only one online purchase or sale may be pending at a time.
            if (!device.CanBeginOnlineMerchantTransaction) return;

            this.itemNetID = itemNetID;
            AddToStack();
            network.message_purchaseItemFromMerchant.SendToServer(new NetworkStruct_NetID_NetID(creatureNetID, itemNetID));
        }
    }
}
