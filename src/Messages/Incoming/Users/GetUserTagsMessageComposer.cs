namespace Chop.Game.Messages.Incoming.users
{
    partial class GetUserTagsMessageComposer: IMessageHandler
    {
    }
}
