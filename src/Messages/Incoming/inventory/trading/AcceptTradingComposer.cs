/*
 * Takes the accept-trade message and does nothing: no reads and no reply.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.inventory.trading
{
    class AcceptTradingComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
        }
    }
}
