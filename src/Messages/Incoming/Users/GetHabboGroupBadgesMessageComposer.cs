/*
 * Answers a group badges request with one fixed entry: a count of 1, the requesting user's own ID
 * and a constant string.
 */
namespace Chop.Game.Messages.Incoming.users
{
    class GetHabboGroupBadgesMessageComposer: IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            ResponseBuilder message = new ResponseBuilder(Responses.HabboGroupBadges);

            message.AppendInt32(1);
            message.AppendInt32(client.mHabbo.mID);
            message.AppendString("s43103s19014d5a1dc291574a508bc80a64663e61a00");

            client.SendMessage(message);
        }
    }
}
