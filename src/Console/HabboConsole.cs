/*
 * Holds one player's friend list in memory, keyed by player id, and handles friend requests and
 * console mail. Friendships are rows in console_friends, where accepted '0' marks a pending
 * request and '1' marks an accepted friendship. Mail is stored in console_mail. Each action writes
 * to the database first, then updates mBuddies and pushes Response packets to this player's client
 * and, through Core.ClientManager, to the other player when they are online. LoadBuddies rebuilds
 * mBuddies from scratch, and GetUpdates calls it before reporting.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Chop;
using Chop.Database;
using Chop.User;

namespace Chop.Game.Console
{
    public class HabboConsole
    {
        public Habbo mHabbo;
        public Dictionary<uint, Habbo> mBuddies;

        public HabboConsole(Habbo pHabbo)
        {
            mBuddies = new Dictionary<uint, Habbo>();
            mHabbo = pHabbo;
        }

        /// <summary>
        /// Clears the list first, so calling it again rebuilds it rather than adding duplicates.
        /// When pNotifyOnlineBuddies is true, each loaded friend triggers a 137 packet to this
        /// player.
        /// </summary>
        public void LoadBuddies(bool pNotifyOnlineBuddies)
        {
            mBuddies.Clear();
            DataTable Table;
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("id", mHabbo.mID);
                Table = dbClient.ReadDataTable("SELECT * FROM console_friends WHERE accepted = '1' AND (receiverid = @id OR senderid = @id)");
            }
            
            foreach (DataRow Row in Table.Rows)
            {
                // A friendship row may have this player on either side, so the buddy is whichever
                // id is not this player's.
                uint BuddyID = (Convert.ToUInt32(Row["receiverid"]) == mHabbo.mID ? Convert.ToUInt32(Row["senderid"]) : Convert.ToUInt32(Row["receiverid"]));
                if (Core.ClientManager.GetClientByHabbo(BuddyID) != null)
                {
                    // An online buddy uses the live Habbo of their connected client, so fields
                    // such as mClient reflect the session. An offline buddy is loaded from the
                    // database instead.
                    GameClient Client = Core.ClientManager.GetClientByHabbo(BuddyID);
                    AddFriend(Client.mHabbo, true, pNotifyOnlineBuddies);
                }
                else
                {
                    Habbo Habbo = Habbo.LoadByID((int)BuddyID);
                    AddFriend(Habbo, true, pNotifyOnlineBuddies);
                }
            }
        }

        public string GetMail()
        {
            Response Resp = new Response();

            DataTable Table;
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("id", mHabbo.mID);
                Table = dbClient.ReadDataTable("SELECT * FROM console_mail WHERE toid = @id");
            }

            // Packet layout: the row count, then for each mail its id, sender id, stored time text
            // and message.
            Resp.AppendWired(Table.Rows.Count);

            foreach (DataRow Row in Table.Rows)
            {
                Resp.AppendWired(Row["id"]);
                Resp.AppendWired(Row["fromid"]);
                Resp.AppendString(Row["time"]);
                Resp.AppendString(Row["message"]);
            }

            return Resp.ToString();
        }

        public Response GetBuddyRequests()
        {
            Response Resp = new Response();
            DataTable Table;
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("id", mHabbo.mID);
                Table = dbClient.ReadDataTable("SELECT * FROM console_friends WHERE accepted = '0' AND receiverid = @id");
            }

            foreach (DataRow Row in Table.Rows)
            {
                // Builds one 132 packet per pending request sent to this player and concatenates
                // them into a single Response. This is the same packet id that SendBuddyRequest
                // pushes live.
                Response Resp2 = new Response(132);
                Resp2.AppendWired(Row["senderid"]);
                Resp2.AppendString(Core.HabboManager.GetName(Convert.ToUInt32(Row["senderid"])));
                Resp2.AppendChar(1);
                Resp.Append(Resp2);
            }
            return Resp;
        }

        public Response GetBuddyListResponse()
        {
            Response Resp = new Response();
            // Writes the count, then name, motto, the constant 'H' and last visit for each cached
            // buddy. It reads only mBuddies, so LoadBuddies must have run first.
            Resp.AppendWired(mBuddies.Count);

            foreach (Habbo Buddy in mBuddies.Values)
            {
                Resp.AppendString(Buddy.mName);
                Resp.AppendString(Buddy.mConsoleMotto);
                Resp.AppendString('H');
                Resp.AppendString(Buddy.mLastVisit);
            }

            return Resp;
        }

        public void SendBuddyRequest(string pReceiverName)
        {
            if (Core.HabboManager.HabboExists(pReceiverName))
            {
                uint ReceiverID = Core.HabboManager.GetID(pReceiverName);
                // Only the in-memory friend list is checked, so nothing is done when the receiver
                // is already a loaded friend.
                if (!mBuddies.ContainsKey(ReceiverID))
                {
                    using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                    {
                        dbClient.AddParamWithValue("senderid", mHabbo.mID);
                        dbClient.AddParamWithValue("receiverid", ReceiverID);
                        dbClient.ExecuteQuery("INSERT INTO console_friends(senderid,receiverid) VALUES(@senderid,@receiverid)");
                    }
                    // An online receiver gets a 132 packet with the sender's id and name straight
                    // away. An offline receiver sees the request later via GetBuddyRequests.
                    if (Core.ClientManager.GetClientByHabbo(pReceiverName) != null)
                    {
                        Response Resp = new Response(132);
                        Resp.AppendWired(mHabbo.mID);
                        Resp.AppendString(mHabbo.mName);
                        Core.ClientManager.GetClientByHabbo(pReceiverName).SendMessage(Resp);
                    }
                }
            }
        }

        public void AcceptBuddyRequest(uint pSenderID)
        {
            if (Core.HabboManager.HabboExists(pSenderID))
            {
                using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                {
                    dbClient.AddParamWithValue("senderid", pSenderID);
                    dbClient.AddParamWithValue("receiverid", mHabbo.mID);
                    // Deletes the pending row running the other way, if any, so only one row
                    // remains for the pair once accepted. The parameter names are swapped on
                    // purpose: @receiverid is this player, who sent that reverse row.
                    dbClient.ExecuteQuery("DELETE FROM console_friends WHERE senderid = @receiverid AND receiverid = @senderid AND accepted = '0'");
                    dbClient.ExecuteQuery("UPDATE console_friends SET accepted = '1' WHERE senderid = @senderid AND receiverid = @receiverid");
                }
                // When the sender is online, both consoles gain each other with notices. When the
                // sender is offline, only this player's list is updated, and the sender picks the
                // friendship up the next time LoadBuddies runs.
                if (Core.ClientManager.GetClientByHabbo(pSenderID) != null)
                {
                    Core.ClientManager.GetClientByHabbo(pSenderID).mConsole.AddFriend(mHabbo, true, true);
                    AddFriend(Core.ClientManager.GetClientByHabbo(pSenderID).mHabbo, true, true);
                }
                else
                    AddFriend(Habbo.LoadByID((int)pSenderID), true, true);
            }
        }

        /// <summary>
        /// Removes only the pending request from that sender to this player. Accepted friendships
        /// are not touched.
        /// </summary>
        public void DeclineBuddyRequest(uint pSenderID)
        {
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("senderid", pSenderID);
                dbClient.AddParamWithValue("receiverid", mHabbo.mID);
                dbClient.ExecuteQuery("DELETE FROM console_friends WHERE senderid = @senderid AND receiverid = @receiverid AND accepted = '0'");
            }
        }

        public void DeclineAllBuddyRequests()
        {
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("receiverid", mHabbo.mID);
                dbClient.ExecuteQuery("DELETE FROM console_friends WHERE receiverid = @receiverid AND accepted = '0'");
            }
        }

        public void DeleteBuddy(uint pBuddyID)
        {
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("senderid", pBuddyID);
                dbClient.AddParamWithValue("receiverid", mHabbo.mID);
                // The accepted row may run in either direction, so both orderings are matched. All
                // mail between the two players is deleted as well.
                dbClient.ExecuteQuery("DELETE FROM console_friends WHERE ((senderid = @senderid AND receiverid = @receiverid) OR (senderid = @receiverid AND receiverid = @senderid)) AND accepted = '1'");
                dbClient.ExecuteQuery("DELETE FROM console_mail WHERE (toid = @receiverid AND fromid = @senderid) OR (toid = @senderid AND fromid = @receiverid)");
            }
            // Both sides drop the friend from memory and get a 138 removal packet. The other side
            // is only updated if that player is online.
            RemoveFriend(pBuddyID);
            if (Core.ClientManager.GetClientByHabbo(pBuddyID) != null)
                Core.ClientManager.GetClientByHabbo(pBuddyID).mConsole.RemoveFriend(mHabbo.mID);
        }

        /// <summary>
        /// pIsNew adds the buddy to the cache, ignoring ids already present. pNotice independently
        /// sends this player a 137 packet with the buddy's id, name, male flag, motto, online flag,
        /// position, last visit and figure. mHabbo.mClient must be set when pNotice is true.
        /// </summary>
        public void AddFriend(Habbo pBuddy, bool pIsNew, bool pNotice)
        {
            if (pIsNew && !mBuddies.ContainsKey((uint)pBuddy.mID))
                mBuddies.Add((uint)pBuddy.mID, pBuddy);
            if (pNotice)
            {
                Response Resp = new Response(137);
                Resp.AppendWired(pBuddy.mID);
                Resp.AppendString(pBuddy.mName);
                Resp.AppendWiredBoolean(pBuddy.mGender == 'M');
                Resp.AppendString(pBuddy.mConsoleMotto);
                Resp.AppendWiredBoolean((pBuddy.mClient != null));
                Resp.AppendString(pBuddy.GetPosition());
                Resp.AppendString(pBuddy.mLastVisit);
                Resp.AppendString(pBuddy.mFigure);
                mHabbo.mClient.SendMessage(Resp);
            }
        }

        public void RemoveFriend(uint pBuddyID)
        {
            if (mBuddies.ContainsKey(pBuddyID))
                mBuddies.Remove(pBuddyID);
            // The 138 packet is sent even if the id was not cached. It carries a count of 1
            // followed by the removed id.
            Response Resp = new Response(138);
            Resp.AppendWired(1);
            Resp.AppendWired(pBuddyID);
            mHabbo.mClient.SendMessage(Resp);
        }

         public void SendMessage(List<uint> pReceivers, string pMessage)
         {
             // The timestamp is formatted once as day-month-year hours:minutes and shared by every
             // receiver of this call.
             string Date = DateTime.Now.ToString("dd-MM-yyyy HH':'mm");
             foreach (uint ReceiverID in pReceivers)
             {
                 int Count;
                 using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                 {
                     dbClient.AddParamWithValue("from", mHabbo.mID);
                     dbClient.AddParamWithValue("to", ReceiverID);
                     dbClient.AddParamWithValue("message", pMessage);
                     dbClient.AddParamWithValue("now", Date);
                     // Ids are numbered per receiver: the next id is one above the highest id
                     // already addressed to that receiver. For example, existing ids 3 and 7 give
                     // 8. The id parameter is added only after this read because the read produces
                     // it.
                     Count = dbClient.ReadInt32("SELECT MAX(id) FROM console_mail WHERE toid = @to") + 1;
                     dbClient.AddParamWithValue("id", Count);
                     dbClient.ExecuteQuery("INSERT INTO console_mail(id,fromid,toid,message,time) VALUES(@id,@from,@to,@message,@now)");
                 }

                 if (Core.ClientManager.GetClientByHabbo(ReceiverID) != null)
                 {
                     // An online receiver gets a 134 packet holding one mail: count 1, the new id,
                     // sender id, date and text. This matches the per-row fields of GetMail.
                     Response Resp = new Response(134);
                     Resp.AppendWired((int)1);
                     Resp.AppendWired(Count);
                     Resp.AppendWired(mHabbo.mID);
                     Resp.AppendString(Date);
                     Resp.AppendString(pMessage);
                     Core.ClientManager.GetClientByHabbo(ReceiverID).SendMessage(Resp);
                 }
             }
         }

         public void DeleteMessage(int pMessageID)
         {
             using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
             {
                 dbClient.AddParamWithValue("id", pMessageID);
                 dbClient.AddParamWithValue("to", mHabbo.mID);
                 // The toid condition limits deletion to mail addressed to this player.
                 dbClient.ExecuteQuery("DELETE FROM console_mail WHERE id = @id AND toid = @to");
             }
         }

         public string GetUpdates()
         {
             // The list is reloaded without notices, so friendship changes made by other sessions
             // are included.
             LoadBuddies(false);
             Response Resp = new Response();
             Resp.AppendWired(mBuddies.Count);

             foreach (Habbo Buddy in mBuddies.Values)
             {
                 Resp.AppendWired(Buddy.mID);
                 Resp.AppendString(Buddy.mConsoleMotto);
                 Resp.AppendWiredBoolean((Buddy.mClient != null));
                 Resp.AppendString(Buddy.GetPosition());
                 // Last visit is written only for offline buddies, so each record's length depends
                 // on its online flag.
                 if ((Buddy.mClient == null))
                     Resp.AppendString(Buddy.mLastVisit);
             }
             return Resp.ToString();
         }
    }
}
