namespace Chop.Game.Messages.Incoming.users
{
    partial class JoinHabboGroupMessageComposer: IMessageHandler
    {
    }
}
