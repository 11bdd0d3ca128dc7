/*
 * Reads a category as a string and a mode as an integer, picks rooms and replies with message 451.
 * Category -1 takes every loaded room from the room manager, busiest first. Any other value asks
 * the navigator manager for that category's rooms. The mode is read but has no effect on the
 * reply.
 */
using Chop.Game.Rooms;
using Chop.Rooms;

using System.Linq;

namespace Chop.Game.Messages.Incoming.navigator {
    class PopularRoomsSearchMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            // int.Parse throws on a category string that is not a number, before any reply is
            // built.
            int category = int.Parse(parser.ReadString());
            int mode = parser.ReadInt32();

            var response = new ResponseBuilder((short)451);

            System.Collections.Generic.List<NavigatorRoom> rooms;

            if (category == -1) {
                var rooms2 = Core.RoomManager.GetRooms();
                rooms2 = Core.RoomManager.GetRooms();
                // The live rooms are ordered by the number of users they currently hold, most
                // first, and then cast to NavigatorRoom.
                rooms = rooms2.Values.OrderByDescending(k => k.mUsers.Count).Select(k => (NavigatorRoom)k).ToList();
            } else {
                rooms = Core.NavigatorManager.GetRooms(category, false);
            }

            response.AppendInt32(1); // Popular rooms.
            response.AppendString(""); // Search query.

            response.AppendInt32(rooms.Count);
            foreach (NavigatorRoom room in rooms) {
                room.AddToPacket(response);
            }

            response.AppendBoolean(false);

            client.SendMessage(response);
        }
    }
}
