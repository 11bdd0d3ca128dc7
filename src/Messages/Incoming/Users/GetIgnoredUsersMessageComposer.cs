namespace Chop.Game.Messages.Incoming.users
{
    partial class GetIgnoredUsersMessageComposer: IMessageHandler
    {
    }
}
