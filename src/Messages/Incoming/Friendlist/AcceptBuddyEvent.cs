using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.friendlist
{
    class AcceptBuddyEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            // A count, then that many sender ids whose requests are accepted.
            int cnt = parser.ReadInt32();
            for (int i = 0; i < cnt; i++)
                client.mConsole.AcceptBuddyRequest(parser.ReadInt32());
        }
    }
}
