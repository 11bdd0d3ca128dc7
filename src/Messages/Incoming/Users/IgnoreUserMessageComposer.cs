namespace Chop.Game.Messages.Incoming.users
{
    partial class IgnoreUserMessageComposer: IMessageHandler
    {
    }
}
