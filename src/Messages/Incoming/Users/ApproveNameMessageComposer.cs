namespace Chop.Game.Messages.Incoming.users
{
    partial class ApproveNameMessageComposer: IMessageHandler
    {
    }
}
