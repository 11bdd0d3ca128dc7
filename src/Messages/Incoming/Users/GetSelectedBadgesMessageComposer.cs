namespace Chop.Game.Messages.Incoming.users
{
    partial class GetSelectedBadgesMessageComposer: IMessageHandler
    {
    }
}
