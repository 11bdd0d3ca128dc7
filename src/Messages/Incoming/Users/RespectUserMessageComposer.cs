namespace Chop.Game.Messages.Incoming.users
{
    partial class RespectUserMessageComposer: IMessageHandler
    {
    }
}
