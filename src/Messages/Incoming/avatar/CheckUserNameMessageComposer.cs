/*
 * Handles its message id without reading the body or sending anything.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.avatar
{
    class CheckUserNameMessageComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
        }
    }
}
