/*
 * Runs the incoming text through the word filter, then broadcasts it to the whole room as message
 * 24 under the sender's dynamic ID.
 */
namespace Chop.Game.Messages.Incoming.room.chat {
    class ChatMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            var message = Core.BobbaFilter.FilterText(parser.ReadString());

            var response = new ResponseBuilder((short)24);
            response.AppendInt32(client.mRoomUser.mDynamicID);
            response.AppendString(message);
            // The fields after the text are constants and are never taken from the request.
            response.AppendInt32(2);
            response.AppendInt32(1);
            response.AppendString("http://google.no/sadakasdkopaskos/");
            response.AppendString("http://google.no");
            response.AppendBoolean(false);
            response.AppendInt32(10);

            client.mRoom.SendMessage(response);
        }
    }
}
