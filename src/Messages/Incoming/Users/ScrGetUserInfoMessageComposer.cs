namespace Chop.Game.Messages.Incoming.users
{
    partial class ScrGetUserInfoMessageComposer: IMessageHandler
    {
    }
}
