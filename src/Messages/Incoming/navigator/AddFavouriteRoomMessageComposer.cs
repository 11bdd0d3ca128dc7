/*
 * Reads a room id from the request, then replies with message 33 holding the constant -9001.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.navigator
{
    class AddFavouriteRoomMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            int ID = parser.ReadInt32();
            client.Response.Init(33);
            client.Response.AppendInt32(-9001);
            client.SendResponse();
        }
    }
}
