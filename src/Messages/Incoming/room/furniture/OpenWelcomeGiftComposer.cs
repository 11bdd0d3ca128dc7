/*
 * Handle ignores this request: it reads no fields and sends no reply.
 */
namespace Chop.Game.Messages.Incoming.room.furniture {
    class OpenWelcomeGiftComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
        }
    }
}
