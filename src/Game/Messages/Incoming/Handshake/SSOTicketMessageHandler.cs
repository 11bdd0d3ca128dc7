/*
 * Logs a client in from the session ticket it sends. It looks up the user row by ticket and drops
 * the client if no row matches, then checks the bans table. An expired ban row is deleted and
 * login goes on. A live ban sends message 35 with the ban text, waits ten seconds and drops the
 * client. On success it removes any other client logged in under the same name, builds the user
 * from the row, binds it to this client, stores the last visit, and sends messages 2, 290, 517,
 * 458 and 3 in that order.
 */
using System;
using Chop.Game.Messages;
using System.Data;
using System.Globalization;
using System.Threading;

namespace Game.Messages.Incoming.Handshake
{
    class SSOTicketMessageHandler : Chop.Game.Messages.IMessageHandler
    {
        public void Handle(Chop.GameClient client, Chop.RequestParser parser)
        {
            string ssoTicket = parser.ReadString();
            DataRow getUser;
            using (var dbClient = Chop.Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("session", ssoTicket);
                // The ticket is bound as a parameter. A null row means no user matched, which the
                // next check handles.
                getUser = dbClient.ReadDataRow("SELECT * FROM habbos WHERE session = @session");                
            }

            if (getUser == null)
            {
                // For an unknown ticket the client is removed and nothing is sent back.
                Chop.Core.ClientManager.RemoveClient(client);
            }
            else
            {
                DataRow getBan;
                using (var dbClient = Chop.Core.DatabaseManager.GetClient())
                {
                    dbClient.AddParamWithValue("id", getUser["id"]);
                    getBan = dbClient.ReadDataRow("SELECT * FROM bans WHERE habboid = @id");
                }

                if (getBan != null)
                {
                    // The expiry text is parsed day-first under en-GB rules. Compare is negative
                    // when the expiry lies before now, so the ban row is deleted and login
                    // continues.
                    int time = DateTime.Compare(DateTime.Parse(getBan["expires"].ToString(), new CultureInfo("en-GB")), DateTime.Now);
                    if (time < 0)
                    {
                        using (var dbClient = Chop.Core.DatabaseManager.GetClient())
                        {
                            dbClient.AddParamWithValue("id", getUser["id"]);
                            dbClient.ExecuteQuery("DELETE FROM bans WHERE habboid = @id");
                        }
                    }
                    else
                    {
                        client.Response.Init(35);
                        client.Response.Append(getBan["message"]);
                        client.SendResponse();
                        // This blocks the handler's thread for ten seconds after message 35 is
                        // sent, and only then is the client removed.
                        Thread.Sleep(10000);
                        Chop.Core.ClientManager.RemoveClient(client);
                        return;
                    }
                }

                // If another client already holds this user name, it is removed first, so the
                // account stays bound only to the new client.
                if (Chop.Core.ClientManager.GetClientByHabbo(getUser["name"].ToString()) != null)
                    Chop.Core.ClientManager.RemoveClient(Chop.Core.ClientManager.GetClientByHabbo(getUser["name"].ToString()));

                client.mHabbo = Chop.User.Habbo.Parse(getUser);
                client.mHabbo.mClient = client;
                // Stored as day.month.year hour:minute text and written straight to the lastvisit
                // column.
                client.mHabbo.mLastVisit = DateTime.Now.ToString("dd'.'MM'.'yyyy HH':'mm");
                client.mHabbo.UpdateColumn("lastvisit", client.mHabbo.mLastVisit);

                client.Response.Init(2);
                // Message 2 carries the constant 2 followed by the user's rank.
                client.Response.AppendInt32(0x00000002);
                client.Response.AppendInt32(client.mHabbo.mRank);
                client.SendResponse();

               
                client.Response.Init(290);
                client.Response.AppendBoolean(true); ;
                client.Response.AppendBoolean(false);
                client.SendResponse();
                  
                client.Response.Init(517);
                client.Response.AppendBoolean(true);
                client.SendResponse();

                client.Response.Init(458);
                client.Response.AppendInt32(30);
                client.Response.AppendInt32(0);
                client.SendResponse();

                client.Response.Init(3);
                client.SendResponse();
            }
        }
    }
}
