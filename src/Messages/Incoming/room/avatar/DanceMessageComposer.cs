/*
 * Reads a dance ID. When the ID lies between 0 and 4 inclusive, message 480 is broadcast to the
 * room with the user's dynamic ID and that ID. Any other value is ignored.
 */
namespace Chop.Game.Messages.Incoming.room.avatar {
    internal class DanceMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            int id = parser.ReadInt32();

            if (id < 0 || id > 4) // Only 4 dancing animations in HaBBO
                return;
            
            var response = new ResponseBuilder((short)480);
            response.AppendInt32(client.mRoomUser.mDynamicID);
            response.AppendInt32(id);
            client.mRoom.SendMessage(response);
        }
    }
}
