namespace Chop.Game.Messages.Incoming.sound
{
    partial class GetNowPlayingMessageComposer: IMessageHandler
    {
    }
}
