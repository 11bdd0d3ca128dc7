namespace Chop.Game.Messages.Incoming.userdefinedroomevents
{
    partial class UpdateTriggerMessageComposer: IMessageHandler
    {
    }
}
