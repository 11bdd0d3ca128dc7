namespace Chop.Game.Messages.Incoming.sound
{
    partial class RemoveJukeboxDiskComposer: IMessageHandler
    {
    }
}
