namespace Chop.Game.Messages.Incoming.users
{
    partial class GetAchievementShareIdComposer: IMessageHandler
    {
    }
}
