using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.friendlist
{
    class DeclineBuddyEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            // True declines every pending request; false is followed by a count and that many
            // sender ids.
            if (parser.ReadBoolean())
            {
                client.mConsole.DeclineAllBuddyRequests();
                return;
            }
            int cnt = parser.ReadInt32();
            for (int i = 0; i < cnt; i++)
                client.mConsole.DeclineBuddyRequest(parser.ReadInt32());
        }
    }
}
