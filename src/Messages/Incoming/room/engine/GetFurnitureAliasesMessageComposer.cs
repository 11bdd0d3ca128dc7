/*
 * Replies to every request with message 297, carrying a single zero integer. Nothing is read from
 * the request.
 */
namespace Chop.Game.Messages.Incoming.room.engine {
    class GetFurnitureAliasesMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            var response = new ResponseBuilder((short)297);
            response.AppendInt32(0);
            client.SendMessage(response);
        }
    }
}
