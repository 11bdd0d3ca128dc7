/*
 * Creates the client's messenger console, loads its buddy list and sends message 12. The message
 * holds a rank-based limit, three fixed limits, a zero, then one record per buddy. The console
 * stored here is the one the other friend-list handlers call, so this handler must run before
 * them.
 */
using System;

namespace Chop.Game.Messages.Incoming.Friendlist
{
    class MessengerInitEvent : IMessageHandler
    {
        public void Handle(GameClient client, RequestParser parser)
        {
            client.mConsole = new Messenger.HabboConsole(client.mHabbo);

            client.mConsole.LoadBuddies(false);
            ResponseBuilder b = new ResponseBuilder(12);
            // Rank 1 gets 50, rank 2 gets 100, and any other rank gets 200.
            if (client.mHabbo.mRank == 1)
                b.AppendInt32(50);
            else if (client.mHabbo.mRank == 2)
                b.AppendInt32(100);
            else
                b.AppendInt32(200);

            b.AppendInt32(50);
            b.AppendInt32(100);
            b.AppendInt32(200);
            b.AppendInt32(0);
            // The buddy count comes before the records and must equal the number of loop
            // iterations below.
            b.AppendInt32(client.mConsole.mBuddies.Count);
            foreach (Chop.User.Habbo i in client.mConsole.mBuddies.Values)
            {
                b.AppendInt32(i.mID);
                b.AppendString(i.mName);
                // Gender 'M' is sent as 1 and any other value as 0.
                b.AppendInt32((i.mGender == 'M') ? 1 : 0);
                // A buddy counts as online when a connected client exists for its id. Otherwise
                // false is sent.
                b.AppendBoolean((Core.ClientManager.GetClientByHabbo(i.mID) != null) ? true : false);
                b.AppendBoolean(true);
                b.AppendString(i.mFigure);
                b.AppendInt32(0);
                b.AppendString(i.mMotto);
                b.AppendString(i.mLastVisit);
                b.AppendString(i.mRealName);
                b.AppendString(i.mFacebookID);
            }
            client.SendMessage(b);
        }

    }
}
