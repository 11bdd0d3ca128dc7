/*
 * Handle ignores this request: it reads no fields and sends no reply.
 */
namespace Chop.Game.Messages.Incoming.navigator
{
    class LatestEventsSearchMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
        }
    }
}
