/*
 * Looks up the room the user is entering and sends message 471 describing it, followed by message
 * 30 holding a single zero. The first field is true for a private room. A public room is followed
 * by its model name and a zero; a private one by its ID and whether the client owns it. An unknown
 * room gets no reply.
 */
using Chop.Rooms;

namespace Chop.Game.Messages.Incoming.room.engine {
    internal class GetRoomEntryDataMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            NavigatorRoom room = Core.NavigatorManager.GetRoom(client.mRoomUser.mEnteringRoomID);
            if (room == null) return;

            var response = new ResponseBuilder((short)471);

            response.AppendBoolean(!room.IsPublic);

            if (room.IsPublic) {
                response.AppendString(room.mModel);
                response.AppendInt32(0);
            } else {
                response.AppendInt32(room.mID);
                response.AppendBoolean(room.mOwnerID == client.mHabbo.mID);
            }

            client.SendMessage(response);

            var publicItems = Core.RoomTemplateManager.GetTemplate(room.mModel).Publicroom_items;

            response = new ResponseBuilder((short)30);

            response.AppendInt32(0);

            client.SendMessage(response);
        }
    }
}
