/*
 * Reads a new motto and stores it on the user, then sends message 266 twice: first to the sender
 * with ID -1, then to the room under the user's dynamic ID. Both copies carry the current figure
 * and gender.
 */
namespace Chop.Game.Messages.Incoming.room.avatar {
    internal class ChangeMottoMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            string motto = parser.ReadString();

            // The database is written only when the motto changed. The in-memory value is set
            // either way.
            if (motto != client.mHabbo.mMotto)
                client.mHabbo.UpdateColumn("motto", motto);

            client.mHabbo.mMotto = motto;

            var response = new ResponseBuilder((short)266);
            response.AppendInt32(-1);
            response.AppendString(client.mHabbo.mFigure);
            response.AppendString(client.mHabbo.mGender.ToString());
            response.AppendString(motto);
            response.AppendInt32(12);
            client.SendMessage(response);

            response = new ResponseBuilder((short)266);
            response.AppendInt32(client.mRoomUser.mDynamicID);
            response.AppendString(client.mHabbo.mFigure);
            response.AppendString(client.mHabbo.mGender.ToString());
            response.AppendString(motto);
            response.AppendInt32(12);
            client.mRoom.SendMessage(response);
        }
    }
}
