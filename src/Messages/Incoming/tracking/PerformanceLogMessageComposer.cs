namespace Chop.Game.Messages.Incoming.tracking
{
    partial class PerformanceLogMessageComposer: IMessageHandler
    {
    }
}
