/*
 * Removes buddies from the client's list by reading a count and then, when needed, that many user
 * ids.
 */
using System;
using Chop.Game.Messages;

namespace Chop.Game.Messages.Incoming.friendlist
{
    class RemoveBuddyEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            int cnt = parser.ReadInt32();
            // A count larger than the list ends the request, and no ids are read.
            if (cnt > client.mConsole.mBuddies.Count)
                return;
            // A count equal to the list size clears every buddy without reading any ids, so 3 of 3
            // buddies goes through DeleteAllBuddies.
            if (cnt == client.mConsole.mBuddies.Count)
            {
                client.mConsole.DeleteAllBuddies();
            }
            else
            {
                for (int i = 0; i < cnt; i++)
                {
                    client.mConsole.DeleteBuddy(parser.ReadInt32());
                }
            }
        }
    }
}
