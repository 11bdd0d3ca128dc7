namespace Chop.Game.Messages.Incoming.userdefinedroomevents
{
    partial class ApplySnapshotMessageComposer: IMessageHandler
    {
    }
}
