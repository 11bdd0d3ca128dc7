namespace Chop.Game.Messages.Incoming.tracking
{
    partial class LagWarningReportMessageComposer: IMessageHandler
    {
    }
}
