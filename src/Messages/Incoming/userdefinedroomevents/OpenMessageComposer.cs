/*
 * Its handler takes this message, reads nothing and sends no reply.
 */
namespace Chop.Game.Messages.Incoming.userdefinedroomevents
{
    partial class OpenMessageComposer: IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
        }
    }
}
