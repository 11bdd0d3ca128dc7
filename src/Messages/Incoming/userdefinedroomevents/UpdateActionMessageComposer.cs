namespace Chop.Game.Messages.Incoming.userdefinedroomevents
{
    partial class UpdateActionMessageComposer: IMessageHandler
    {
    }
}
