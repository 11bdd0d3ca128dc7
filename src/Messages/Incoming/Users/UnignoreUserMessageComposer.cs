namespace Chop.Game.Messages.Incoming.users
{
    partial class UnignoreUserMessageComposer: IMessageHandler
    {
    }
}
