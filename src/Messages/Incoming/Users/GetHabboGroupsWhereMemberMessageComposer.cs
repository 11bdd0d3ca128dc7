namespace Chop.Game.Messages.Incoming.users
{
    partial class GetHabboGroupsWhereMemberMessageComposer: IMessageHandler
    {
    }
}
