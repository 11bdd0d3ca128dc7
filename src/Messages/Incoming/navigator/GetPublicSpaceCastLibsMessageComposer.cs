/*
 * Reads a room ID and looks it up through the navigator manager. The reply is message 453,
 * carrying that ID, the room's cast string and the ID again. An unknown ID gets no reply at all.
 */
using Chop.Rooms;

namespace Chop.Game.Messages.Incoming.navigator
{
    class GetPublicSpaceCastLibsMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            var id = parser.ReadInt32();

            var room = Core.NavigatorManager.GetRoom(id);

            if (room == null)
                return;

            var response = new ResponseBuilder((short)453);

            response.AppendInt32(id);
            response.AppendString(room.mShockwaveCasts);
            response.AppendInt32(id);

            client.SendMessage(response);
        }
    }
}
