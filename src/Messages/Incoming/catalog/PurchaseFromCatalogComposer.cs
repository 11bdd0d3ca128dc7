using System;
using System.Linq;
using Chop.Game.Catalogue;
using Game.Messages.Incoming.Inventory.Purse;

namespace Chop.Game.Messages.Incoming.catalog
{
    class PurchaseFromCatalogComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            int pageID = parser.ReadInt32();
            int productID = parser.ReadInt32();
            string extraData = parser.ReadString();
            Purchase(client, pageID, productID, extraData, client.mHabbo.mID, null);
        }

        /// <summary>
        /// Pays for the product out of the buyer's credits and makes its items for the receiver; a
        /// gift message puts them in a present box. An unknown product gets no reply.
        /// </summary>
        internal static void Purchase(GameClient client, int pageID, int productID, string extraData, int receiverID, string giftMessage)
        {
            CatalogueProduct product = Core.CatalogueManager.GetProducts(pageID).FirstOrDefault(p => p.mID == productID);
            if (product == null)
                return;

            if (client.mHabbo.mCredits < product.mCost)
            {
                client.SendMessage(new ResponseBuilder(68));
                return;
            }

            client.mHabbo.mCredits -= product.mCost;
            client.mHabbo.UpdateColumn("credits", client.mHabbo.mCredits);

            int boxID = 0;
            if (giftMessage != null)
            {
                boxID = Core.CatalogueManager.MakePresent((uint)receiverID, giftMessage);
            }

            // A deal makes each of its templates its amount of times.
            if (product.mDeal)
            {
                foreach (CatalogOffer deal in Core.CatalogueManager.GetDeals(product.mID))
                    for (int i = 0; i < deal.mItemCount; i++)
                        MakeItem(Core.CatalogueManager.GetItem(deal._templateID), receiverID, extraData, boxID);
            }
            else
            {
                MakeItem(Core.CatalogueManager.GetItem(product.mTemplateID), receiverID, extraData, boxID);
            }

            ResponseBuilder response = new ResponseBuilder(67);
            product.GenerateMessage(response);
            client.SendMessage(response);

            new GetCreditsInfoEvent().Handle(client, null);
        }

        /// <summary>
        /// HandlePurchase adjusts the item that MakeItem inserted; a decoration takes the extra data
        /// as its number.
        /// </summary>
        private static void MakeItem(ItemTemplate template, int receiverID, string extraData, int boxID)
        {
            int itemID = Core.CatalogueManager.MakeItem(template, (uint)receiverID, extraData);
            Core.CatalogueManager.HandlePurchase(template.ID, receiverID, 0, template.Type == "decoration" ? Convert.ToDouble(extraData) : 0, boxID, itemID);
        }
    }
}
