/*
 * Sends message 612 built on a new ResponseBuilder, holding false and then seven fixed integers.
 * The reply is identical for every client, and the request body is not read.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.marketplace
{
    class GetMarketplaceConfigurationMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            ResponseBuilder r = new ResponseBuilder(612);
            r.AppendBoolean(false);
            r.AppendInt32(1);
            r.AppendInt32(1);
            r.AppendInt32(5);
            r.AppendInt32(1);
            r.AppendInt32(10000);
            r.AppendInt32(48);
            r.AppendInt32(7);
            client.SendMessage(r);
        }
    }
}
