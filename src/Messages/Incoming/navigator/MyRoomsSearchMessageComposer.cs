/*
 * Replies with message 451, listing the rooms the navigator manager finds for the client's user
 * name. The layout is the one the other search handlers share: a mode value, a query string, a
 * count, each room's own data and a closing false.
 */
using Chop.Rooms;

namespace Chop.Game.Messages.Incoming.navigator {
    class MyRoomsSearchMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            var rooms_rows = Core.NavigatorManager.GetUsersRooms(client.mHabbo.mName);

            var response = new ResponseBuilder((short)451);

            response.AppendInt32(5); // My rooms.
            response.AppendString(""); // Search query.

            response.AppendInt32(rooms_rows.Count);

            foreach (var room in rooms_rows) {
                room.AddToPacket(response);
            }

            response.AppendBoolean(false);

            client.SendMessage(response);
        }
    }
}
