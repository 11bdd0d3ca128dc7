namespace Chop.Game.Messages.Incoming.room.session
{
    partial class QuitMessageComposer: IMessageHandler
    {
    }
}
