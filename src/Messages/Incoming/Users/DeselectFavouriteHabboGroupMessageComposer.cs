namespace Chop.Game.Messages.Incoming.users
{
    partial class DeselectFavouriteHabboGroupMessageComposer: IMessageHandler
    {
    }
}
