/*
 * Handle ignores this request: it reads no fields and sends no reply.
 */
namespace Chop.Game.Messages.Incoming.poll
{
    class PollStartComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
        }
    }
}
