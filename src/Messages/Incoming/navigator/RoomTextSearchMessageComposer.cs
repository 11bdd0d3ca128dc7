/*
 * Reads a search string and asks the navigator manager for matching rooms. The reply is message
 * 451: mode 1, the query echoed back, the count, each room's data and a closing false.
 */
using Chop.Rooms;

namespace Chop.Game.Messages.Incoming.navigator {
    class RoomTextSearchMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            var query = parser.ReadString();
            var rooms = Core.NavigatorManager.GetRooms(query);

            var response = new ResponseBuilder((short)451);
            response.AppendInt32(1);
            response.AppendString(query);
            response.AppendInt32(rooms.Count);

            foreach (NavigatorRoom room in rooms)
            {
                room.AddToPacket(response);
            }

            response.AppendBoolean(false);

            client.SendMessage(response);
        }
    }
}
