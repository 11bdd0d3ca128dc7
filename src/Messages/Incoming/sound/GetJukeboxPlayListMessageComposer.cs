namespace Chop.Game.Messages.Incoming.sound
{
    partial class GetJukeboxPlayListMessageComposer: IMessageHandler
    {
    }
}
