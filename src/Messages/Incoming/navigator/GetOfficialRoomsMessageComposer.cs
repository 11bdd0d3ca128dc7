/*
 * Answers with message 450, which lists official navigator entries as a tree flattened to one
 * level. Each top-level entry (folder ID 0) is written. If its type is 4, every entry whose folder
 * ID equals its index is written directly after it, so children follow their parent.
 */
using Chop.Game.Rooms;

namespace Chop.Game.Messages.Incoming.navigator
{
    class GetOfficialRoomsMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            var rooms = Core.NavigatorManager.GetOfficialRooms();

            var response = new ResponseBuilder((short)450);
            // Only top-level entries and the children of top-level categories are written, so the
            // count is of the entries written.
            var entries = new ResponseBuilder();
            int count = 0;

            foreach (var room in rooms)
            {
                if (room._folderID != 0)
                    continue;

                room.AddToPacket(entries);
                count++;

                if (room._type != 4)
                    continue;

                // Example: A (index 1, folder 0, type 4), B (folder 1) and C (folder 0, type 2)
                // are written as A, B, C with count 3. A child of B would never be written,
                // because B is not top-level.
                foreach (var room2 in rooms)
                {
                    if (room2._folderID != room._index)
                        continue;

                    room2.AddToPacket(entries);
                    count++;
                }
            }

            // The count has to precede the entries in the message, which is why the entries were
            // built separately and are appended after it.
            response.AppendInt32(count);
            response.Append(entries);

            response.AppendInt32(0);

            client.SendMessage(response);
        }
    }
}
