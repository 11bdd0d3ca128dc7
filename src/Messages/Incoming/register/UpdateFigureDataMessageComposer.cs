/*
 * Reads a gender and a figure string and stores both on the user object and in the database
 * columns. The change is echoed back as message 266. The sender's copy uses -1 as its ID. When the
 * client is in a room, the same data also goes to the whole room under the user's dynamic ID.
 */
namespace Chop.Game.Messages.Incoming.register {
    internal class UpdateFigureDataMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            string gender = parser.ReadString();
            string figure = parser.ReadString();

            // Convert.ToChar throws unless the gender string is exactly one character long. It
            // does so before anything is stored or saved.
            client.mHabbo.mGender = System.Convert.ToChar(gender);
            client.mHabbo.mFigure = figure;

            var columns = new System.Collections.Generic.Dictionary<string, string>() { { "figure", figure }, { "gender", gender } };
            client.mHabbo.UpdateColumns(columns);

            var response = new ResponseBuilder((short)266);
            response.AppendInt32(-1);
            response.AppendString(figure);
            response.AppendString(gender);
            response.AppendString(client.mHabbo.mMotto);
            response.AppendInt32(12);
            client.SendMessage(response);

            // Outside a room, at registration or on the hotel view, only the user is told.
            if (client.mRoom == null)
                return;

            response = new ResponseBuilder((short)266);
            response.AppendInt32(client.mRoomUser.mDynamicID);
            response.AppendString(figure);
            response.AppendString(gender);
            response.AppendString(client.mHabbo.mMotto);
            response.AppendInt32(12);
            client.mRoom.SendMessage(response);
        }
    }
}
