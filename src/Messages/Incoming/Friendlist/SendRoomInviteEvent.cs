/*
 * Reads a count of user ids, those ids, then the invite text, and passes the text and ids to the
 * console.
 */
using System.Collections.Generic;
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.friendlist
{
    class SendRoomInviteEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            int cnt = parser.ReadInt32();
            // The count must lie between 0 and the buddy count. Outside that range the request is
            // dropped before any id is read.
            if (cnt < 0 || cnt > client.mConsole.mBuddies.Count)
                return;
            List<int> fnames = new List<int>(cnt);
            for (int i = 0; i < cnt; i++)
                fnames.Add(parser.ReadInt32());
            string message = parser.ReadString();
            client.mConsole.SendRoomInvite(message, fnames);
        }
    }
}
