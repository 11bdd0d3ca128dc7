/*
 * Handle ignores this request: it reads no fields and sends no reply.
 */
namespace Chop.Game.Messages.Incoming.recycler
{
    class GetRecyclerStatusMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
        }
    }
}
