/*
 * Handle ignores this request and sends nothing back to the client.
 */
namespace Chop.Game.Messages.Incoming.poll
{
    class VoteAnswerMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
        }
    }
}
