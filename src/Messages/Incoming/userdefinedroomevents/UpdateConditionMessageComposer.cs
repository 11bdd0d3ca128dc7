namespace Chop.Game.Messages.Incoming.userdefinedroomevents
{
    partial class UpdateConditionMessageComposer: IMessageHandler
    {
    }
}
