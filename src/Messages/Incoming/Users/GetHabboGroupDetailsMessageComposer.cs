namespace Chop.Game.Messages.Incoming.users
{
    partial class GetHabboGroupDetailsMessageComposer: IMessageHandler
    {
    }
}
