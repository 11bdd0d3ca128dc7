using Chop.Game.Rooms;

namespace Chop.Game.Messages.Incoming.navigator
{
    class GetOfficialRoomsMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            var rooms = Core.NavigatorManager.GetOfficialRooms();

            var response = new ResponseBuilder((short)450);

            response.AppendInt32(rooms.Count);

            foreach (var room in rooms)
            {
                if (room._folderID != 0)
                    continue;

                room.AddToPacket(response);

                if (room._type != 4)
                    continue;

                foreach (var room2 in rooms)
                {
                    if (room2._folderID != room._index)
                        continue;

                    room2.AddToPacket(response);
                }
            }

            response.AppendInt32(0);

            client.SendMessage(response);
        }
    }
}
