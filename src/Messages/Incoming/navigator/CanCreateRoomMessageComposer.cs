/*
 * Replies with message 512 holding 0 and then 30, the same for every user, without reading the
 * request body.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.navigator
{
    class CanCreateRoomMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            client.Response.Init(512);
            client.Response.AppendInt32(0);
            client.Response.AppendInt32(30);
            client.SendResponse();
        }
    }
}
