/*
 * Reads the target user id and then the text, in that order, and hands both to the console as an
 * instant message.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.friendlist
{
    class SendMsgEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            int userID = parser.ReadInt32();
            string message = parser.ReadString();
            client.mConsole.SendInstantMessage(userID, message);
        }
    }
}
