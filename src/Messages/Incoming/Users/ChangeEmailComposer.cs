namespace Chop.Game.Messages.Incoming.users
{
    partial class ChangeEmailComposer: IMessageHandler
    {
    }
}
