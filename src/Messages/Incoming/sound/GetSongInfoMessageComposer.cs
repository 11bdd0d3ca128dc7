namespace Chop.Game.Messages.Incoming.sound
{
    partial class GetSongInfoMessageComposer: IMessageHandler
    {
    }
}
