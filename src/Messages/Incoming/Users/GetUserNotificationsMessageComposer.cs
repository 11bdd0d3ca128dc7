namespace Chop.Game.Messages.Incoming.users
{
    partial class GetUserNotificationsMessageComposer: IMessageHandler
    {
    }
}
