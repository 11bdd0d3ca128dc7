/*
 * Works like the chat handler but uses message 26. The text is filtered, then sent to the whole
 * room under the sender's dynamic ID.
 */
namespace Chop.Game.Messages.Incoming.room.chat {
    class ShoutMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            string message = Core.BobbaFilter.FilterText(parser.ReadString());

            var response = new ResponseBuilder((short)26);

            response.AppendInt32(client.mRoomUser.mDynamicID);
            response.AppendString(message);
            // Everything after the message text is constant; the request supplies only the text
            // itself.
            response.AppendInt32(2);
            response.AppendInt32(2);
            response.AppendString("http://google.no");
            response.AppendString("http://google.no");
            response.AppendBoolean(false);
            response.AppendString("http://google.se");
            response.AppendString("http://google.se");
            response.AppendBoolean(false);
            response.AppendInt32(1);

            client.mRoom.SendMessage(response);
        }
    }
}
