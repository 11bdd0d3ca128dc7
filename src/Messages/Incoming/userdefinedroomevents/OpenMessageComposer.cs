namespace Chop.Game.Messages.Incoming.userdefinedroomevents
{
    partial class OpenMessageComposer: IMessageHandler
    {
    }
}
