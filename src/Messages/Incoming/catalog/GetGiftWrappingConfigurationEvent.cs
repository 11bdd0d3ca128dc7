/*
 * Its message is accepted, its body left unread, and nothing answered.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.catalog
{
    class GetGiftWrappingConfigurationEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
        }
    }
}
