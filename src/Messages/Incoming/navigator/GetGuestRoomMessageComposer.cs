/*
 * Puts the client into a room. It sends message 454 with the navigator data, then finds the loaded
 * room or loads and registers it, and adds the user. Next it sends the heightmap twice, as
 * messages 31 and 470. Last comes message 28, listing every user in the room. The room is chosen
 * by mEnteringRoomID on the client's room user.
 */
using Chop.Game.Messages;
using Chop.Rooms;
using Chop.Game.User;
using Chop.Database;

namespace Chop.Game.Messages.Incoming.navigator
{
    class GetGuestRoomMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            // These three reads consume the request fields. The room used below comes from
            // mEnteringRoomID instead.
            int RoomId = parser.ReadInt32();
            bool unk1 = parser.ReadBoolean();
            bool unk2 = parser.ReadBoolean();

            NavigatorRoom nav = Core.NavigatorManager.GetRoom(client.mRoomUser.mEnteringRoomID);
            ResponseBuilder r = new ResponseBuilder(454);
            r.AppendBoolean(true);
            nav.AddToPacket(r);
            r.AppendBoolean(false);
            r.AppendBoolean(true);
            client.SendMessage(r);

            // A room the manager already holds is reused. Otherwise the room is loaded and added
            // to the manager, so later entrants share the same instance.
            if (Core.RoomManager.ContainsRoom(client.mRoomUser.mEnteringRoomID))
                client.mRoom = Core.RoomManager.GetRoom(client.mRoomUser.mEnteringRoomID);
            else
            {
                client.mRoom = Chop.Game.Rooms.Room.Load(client.mRoomUser.mEnteringRoomID);
                Core.RoomManager.AddRoom(client.mRoom);
            }

            // The user is added before message 28 is built, so the count and the list include this
            // client.
            client.mRoom.AddUser(client.mRoomUser);

            r = new ResponseBuilder(31);
            r.AppendString(client.mRoom.mTemplate.Heightmap);
            client.SendMessage(r);

            r = new ResponseBuilder(470);
            r.AppendString(client.mRoom.mTemplate.Heightmap);
            client.SendMessage(r);
            r = new ResponseBuilder(28);
            r.AppendInt32(client.mRoom.mUsers.Count);
            foreach (RoomUser u in client.mRoom.mUsers.Values)
            {
                u.AddToMessage(r);
            }
            client.SendMessage(r);
        }
    }
}
