/*
 * Handle ignores this request and sends nothing back to the client.
 */
namespace Chop.Game.Messages.Incoming.quest
{
    class StartCampaignMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
        }
    }
}
