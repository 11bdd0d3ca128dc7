/*
 * Replies with message 436 holding 0 and the string "none", whatever the request or the user.
 */
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.inventory.achievements
{
    class GetAchievementsComposer : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            client.Response.Init(436);
            client.Response.AppendInt32(0);
            client.Response.AppendString("none");
            client.SendResponse();
        }
    }
}
