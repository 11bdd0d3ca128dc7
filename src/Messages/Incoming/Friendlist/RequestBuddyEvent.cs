/*
 * Reads a user name and passes it to the client's console, which sends the buddy request.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.friendlist
{
    class RequestBuddyEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            string username = parser.ReadString();
            client.mConsole.SendBuddyRequest(username);
        }
    }
}
