namespace Chop.Game.Messages.Incoming.users
{
    partial class SelectFavouriteHabboGroupMessageComposer: IMessageHandler
    {
    }
}
