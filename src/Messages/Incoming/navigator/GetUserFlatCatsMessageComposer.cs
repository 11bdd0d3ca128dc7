/*
 * Replies with message 221, listing the flat categories the navigator manager returns for the
 * client's rank: a count, then each category's ID, its name and a true flag. It uses the client's
 * shared Response builder, so Init must come first.
 */
using Chop.Rooms;

namespace Chop.Game.Messages.Incoming.navigator {
    class GetUserFlatCatsMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            var cats = Core.NavigatorManager.GetCategories(CategoryType.Flats, client.mHabbo.mRank);

            client.Response.Init(221);

            client.Response.AppendInt32(cats.Count);

            foreach (var cat in cats) {
                client.Response.AppendInt32(cat.ID);
                client.Response.AppendString(cat.Name);
                client.Response.AppendBoolean(true);
            }

            client.SendResponse();
        }
    }
}
