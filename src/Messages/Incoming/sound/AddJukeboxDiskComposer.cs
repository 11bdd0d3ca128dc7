namespace Chop.Game.Messages.Incoming.sound
{
    partial class AddJukeboxDiskComposer: IMessageHandler
    {
    }
}
