/*
 * Answers with message 7: the string "club_habbo" followed by fixed integers and flags. The reply
 * is the same for every user, and neither the request nor the user's data is read.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.Handshake
{
    class ScrGetUserInfoEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            client.Response.Init(7);
            client.Response.AppendString("club_habbo");
            client.Response.AppendInt32(25);
            client.Response.AppendInt32(1337);
            client.Response.AppendInt32(2);
            client.Response.AppendInt32(0);
            client.Response.AppendBoolean(true);
            client.Response.AppendBoolean(true);
            client.Response.AppendInt32(6);
            client.Response.AppendInt32(6);
            client.Response.AppendBoolean(true);
            client.Response.AppendInt32(30);
            client.Response.AppendInt32(20);
            client.SendResponse();
        }
    }
}
