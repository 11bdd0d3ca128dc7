/*
 * The pet inventory request is received and nothing is done with it.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.inventory.pets
{
    class GetPetInventoryComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
        }
    }
}
