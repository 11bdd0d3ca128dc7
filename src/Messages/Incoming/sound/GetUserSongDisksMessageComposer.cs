namespace Chop.Game.Messages.Incoming.sound
{
    partial class GetUserSongDisksMessageComposer: IMessageHandler
    {
    }
}
