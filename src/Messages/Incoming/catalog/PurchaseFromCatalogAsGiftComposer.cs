/*
 * Reads a gift order (page, product, extra data, receiver name, message) and hands it to
 * PurchaseFromCatalogComposer.Purchase under the receiver's id.
 */
namespace Chop.Game.Messages.Incoming.catalog
{
    class PurchaseFromCatalogAsGiftComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            int pageID = parser.ReadInt32();
            int productID = parser.ReadInt32();
            string extraData = parser.ReadString();
            int receiverID = Core.HabboManager.GetID(parser.ReadString());
            string message = parser.ReadString();

            // A receiver that no account has gets nothing, and the buyer pays nothing.
            if (receiverID == 0)
                return;

            // ReadString never gives null, so the items here always go into a present box.
            PurchaseFromCatalogComposer.Purchase(client, pageID, productID, extraData, receiverID, message);
        }
    }
}
