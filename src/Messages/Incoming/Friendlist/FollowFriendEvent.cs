using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.friendlist
{
    class FollowFriendEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            int buddyID = parser.ReadInt32();
            // Only a buddy who is online and in a room can be followed; otherwise nothing is sent.
            if (!client.mConsole.mBuddies.ContainsKey(buddyID))
                return;
            GameClient buddy = Core.ClientManager.GetClientByHabbo(buddyID);
            if (buddy == null || buddy.mRoom == null)
                return;

            ResponseBuilder response = new ResponseBuilder(286);
            response.AppendBoolean(buddy.mRoom.IsPublic);
            response.AppendInt32(buddy.mRoom.mID);
            client.SendMessage(response);
        }
    }
}
