/*
 * Sends message 257 with a count and nine numbered session settings. The keys match the
 * crypto-init reply, but this version sends booleans where that reply sends integers.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.handshake
{
    class GetSessionParametersMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            client.Response.Init(257);
            // This count must stay equal to the number of key/value pairs appended below.
            client.Response.AppendInt32(9);
            client.Response.AppendInt32(0);
            client.Response.AppendBoolean(false);
            client.Response.AppendInt32(1);
            client.Response.AppendBoolean(true);
            client.Response.AppendInt32(2);
            client.Response.AppendBoolean(false);
            client.Response.AppendInt32(3);
            client.Response.AppendBoolean(false);
            client.Response.AppendInt32(4);
            client.Response.AppendBoolean(true);
            client.Response.AppendInt32(5);
            // Key 5 is a date format string and key 8 is a path string, while the other keys carry
            // flags.
            client.Response.AppendString("dd-MM-yyyy");
            client.Response.AppendInt32(7);
            client.Response.AppendBoolean(false);
            client.Response.AppendInt32(8);
            client.Response.AppendString("/client");
            client.Response.AppendInt32(9);
            client.Response.AppendBoolean(false);
            client.SendResponse();
        }
    }
}
