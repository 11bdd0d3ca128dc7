/*
 * Answers every prize request with message 506, carrying a single zero integer, whatever the
 * request contained.
 */
namespace Chop.Game.Messages.Incoming.recycler {
    class GetRecyclerPrizesMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            var response = new ResponseBuilder((short)506);

            response.AppendInt32(0);

            client.SendMessage(response);
        }
    }
}
