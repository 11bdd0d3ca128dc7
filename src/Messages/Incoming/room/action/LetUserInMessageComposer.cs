/*
 * Handle ignores this request and sends nothing back to the client.
 */
using Chop.Game.Rooms;

namespace Chop.Game.Messages.Incoming.room.action {
    class LetUserInMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
        }
    }
}
