/*
 * Sends the pending buddy requests built by the client's console, which MessengerInitEvent
 * creates.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.friendlist
{
    class GetBuddyRequestsEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            client.SendMessage(client.mConsole.GetBuddyRequests());
        }
    }
}
