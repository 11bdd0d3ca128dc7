using System.Data;
using Chop.Database;
using Chop.Game.Misc;
using Game.Messages.Incoming.Inventory.Purse;

namespace Chop.Game.Messages.Incoming.catalog
{
    class RedeemVoucherMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            string code = parser.ReadString();
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("code", code);
                DataRow row = dbClient.ReadDataRow("SELECT * FROM vouchers WHERE code = @code");
                // Parse only ever gets a row that exists.
                Voucher voucher = row == null ? null : Voucher.Parse(row);

                // An unknown code, or one that only the website takes, is refused.
                if (voucher == null || voucher.mOnWebsiteOnly)
                {
                    client.SendMessage(new ResponseBuilder(213));
                    return;
                }

                // The reward is added and saved before the voucher row is deleted.
                client.mHabbo.mCredits += voucher.mReward;
                client.mHabbo.UpdateColumn("credits", client.mHabbo.mCredits);
                // The DELETE reuses @code bound above, since parameters stay on the client.
                dbClient.ExecuteQuery("DELETE FROM vouchers WHERE code = @code");
            }

            // 212 confirms the redemption, then the new balance is resent.
            client.SendMessage(new ResponseBuilder(212));
            new GetCreditsInfoEvent().Handle(client, null);
        }
    }
}
