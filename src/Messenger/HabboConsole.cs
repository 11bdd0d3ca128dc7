/*
 * Keeps one user's friend list in memory and stores friendships and requests in the
 * console_friends table. In that table a row links a senderid to a receiverid, and accepted is '0'
 * while pending and '1' once accepted. mBuddies is filled by LoadBuddies and changed only through
 * AddFriend and RemoveFriend, which the other methods call after writing to the database. For each
 * user looked up, the Habbo of that user's online client is used when there is one; otherwise
 * Habbo.LoadByID reads it. Replies go to the owner through mHabbo.mClient and to other online
 * users through their own clients.
 */
using System;
using System.Collections.Generic;
using Chop.User;
using System.Data;
using Chop.Database;

namespace Chop.Game.Messenger
{
    public class HabboConsole
    {
        /// <summary>
        /// Owner of this console: its mID keys every query, and its mClient receives every
        /// AddFriend notice.
        /// </summary>
        public Habbo mHabbo;
        /// <summary>
        /// Friend user ID to Habbo; AddFriend checks the key, so each friend appears at most once.
        /// </summary>
        public Dictionary<int, Habbo> mBuddies;

        /// <summary>
        /// Starts with an empty list; LoadBuddies must run before mBuddies reflects the database.
        /// </summary>
        public HabboConsole(Habbo pHabbo)
        {
            mBuddies = new Dictionary<int, Habbo>();
            mHabbo = pHabbo;
        }
        /// <summary>
        /// Rebuilds mBuddies from scratch: it clears the list, then reads every accepted row where
        /// the owner is on either side. pNotifyOnlineBuddies is passed to AddFriend as pNotice, so
        /// true sends the owner one MessengerAddBuddy message per friend, whether that friend is
        /// online or not.
        /// </summary>
        public void LoadBuddies(bool pNotifyOnlineBuddies)
        {
            mBuddies.Clear();
            DataTable consoleFriends;

            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("id", mHabbo.mID);
                consoleFriends = dbClient.ReadDataTable("SELECT * FROM console_friends WHERE accepted = '1' AND (receiverid = @id OR senderid = @id)");
            }

            foreach (DataRow friendRow in consoleFriends.Rows)
            {
                // The friend is whichever side is not the owner: for a row with senderid 5 and
                // receiverid 9, owner 9 gets friend 5 and owner 5 gets friend 9.
                int friendID = Convert.ToInt32(friendRow["receiverid"]) == this.mHabbo.mID ? Convert.ToInt32(friendRow["senderid"]) : Convert.ToInt32(friendRow["receiverid"]);

                // An online friend is stored as its client's own Habbo object; an offline friend
                // is loaded from the database.
                if (Core.ClientManager.GetClientByHabbo(friendID) != null) 
                {
                    GameClient client = Core.ClientManager.GetClientByHabbo(friendID);
                    AddFriend(client.mHabbo, true, pNotifyOnlineBuddies);
                }
                else
                {
                    Habbo buddy = Habbo.LoadByID(friendID);
                    AddFriend(buddy, true, pNotifyOnlineBuddies) ;
                }
            }
        }

        /// <summary>
        /// Lists only the requests waiting for the owner: rows with accepted '0' where the owner is
        /// the receiver. The row count is written twice, then each sender's ID, name and figure
        /// follows.
        /// </summary>
        public ResponseBuilder GetBuddyRequests()
        {
            DataTable requests;

            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("id", mHabbo.mID);
                requests = dbClient.ReadDataTable("SELECT * FROM console_friends WHERE accepted = '0' AND receiverid = @id");
            }

            ResponseBuilder response = new ResponseBuilder(Responses.BuddyRequests);
            response.AppendInt32(requests.Rows.Count);
            response.AppendInt32(requests.Rows.Count);

            foreach (DataRow row in requests.Rows)
            {
                // The sender's data comes from its online client when possible, otherwise from
                // Habbo.LoadByID.
                GameClient gameClient = Core.ClientManager.GetClientByHabbo(Convert.ToInt32(row["senderid"]));
                Habbo buddy;

                if (gameClient == null)
                    buddy = Habbo.LoadByID(Convert.ToInt32(row["senderid"]));
                else
                    buddy = gameClient.mHabbo;

                response.AppendInt32(buddy.mID);
                response.AppendString(buddy.mName);
                response.AppendString(buddy.mFigure);
            }
            return response;
        }

        /// <summary>
        /// Built with no response code and only from mBuddies, so it shows the list as of the last
        /// LoadBuddies or AddFriend call. After the count, each friend gives its name, console
        /// motto, a fixed "0" and its last visit.
        /// </summary>
        public ResponseBuilder GetBuddyListResponse()
        {
            ResponseBuilder response = new ResponseBuilder();
            response.AppendInt32(mBuddies.Count);
            foreach (Habbo buddy in mBuddies.Values)
            {
                response.AppendString(buddy.mName);
                response.AppendString(buddy.mConsoleMotto);
                response.AppendString("0");
                response.AppendString(buddy.mLastVisit);
            }
            return response;
        }

        /// <summary>
        /// Looks the receiver up by name. It stops if that gives ID 0 or the receiver is already a
        /// friend in mBuddies; otherwise it inserts a row holding only the two IDs. If the receiver
        /// is online, it sends that receiver a MessengerBuddyRequest with the sender's ID, name and
        /// ID again as text.
        /// </summary>
        public void SendBuddyRequest(string pReceiverName)
        {
            if (Core.HabboManager.HabboExists(pReceiverName))
            {
                int receiverID = Core.HabboManager.GetID(pReceiverName);
                if (receiverID == 0)
                    return;
                if (mBuddies.ContainsKey(receiverID))
                    return;
                using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                {
                    dbClient.AddParamWithValue("senderid", this.mHabbo.mID);
                    dbClient.AddParamWithValue("receiverid", receiverID);
                    dbClient.ExecuteQuery("INSERT INTO console_friends(senderid,receiverid) VALUES(@senderid,@receiverid)");
                }
                // The receiver's client is looked up by name here and again when sending.
                if (Core.ClientManager.GetClientByHabbo(pReceiverName) != null)
                {
                    ResponseBuilder msg = new ResponseBuilder(Responses.MessengerBuddyRequest);
                    msg.AppendInt32(this.mHabbo.mID);
                    msg.AppendString(this.mHabbo.mName);
                    msg.AppendString(this.mHabbo.mID.ToString());
                    Core.ClientManager.GetClientByHabbo(pReceiverName).SendMessage(msg);
                }
            }
        }

        /// <summary>
        /// Does nothing unless the sender exists. The DELETE removes any pending request going the
        /// other way, from owner to sender, and the UPDATE then marks the sender's request
        /// accepted. Example: if 5 asked owner 9 and 9 also asked 5, the 9→5 row is deleted and the
        /// 5→9 row becomes '1', leaving one row for the pair.
        /// </summary>
        public void AcceptBuddyRequest(int pSenderID)
        {
            if (Core.HabboManager.HabboExists(pSenderID))
            {
                using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
                {
                    dbClient.AddParamWithValue("senderid", pSenderID);
                    dbClient.AddParamWithValue("receiverid", mHabbo.mID);
                    dbClient.ExecuteQuery("DELETE FROM console_friends WHERE senderid = @receiverid AND receiverid = @senderid AND accepted = '0'");
                    dbClient.ExecuteQuery("UPDATE console_friends SET accepted = '1' WHERE senderid = @senderid AND receiverid = @receiverid");
                }
                // When the sender is online, both in-memory lists gain each other and both users
                // get an add notice. Otherwise only the owner's list changes, and the sender's
                // list picks the friendship up from the database on its next LoadBuddies.
                if (Core.ClientManager.GetClientByHabbo(pSenderID) != null)
                {
                    Core.ClientManager.GetClientByHabbo(pSenderID).mConsole.AddFriend(this.mHabbo, true, true);
                    this.AddFriend(Core.ClientManager.GetClientByHabbo(pSenderID).mHabbo, true, true);
                }
                else
                    AddFriend(Habbo.LoadByID(pSenderID), true, true);
            }
        }

        /// <summary>
        /// Removes only the pending sender→owner row. mBuddies is not touched, because pending
        /// requests are never loaded into it.
        /// </summary>
        public void DeclineBuddyRequest(int pSenderID)
        {
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("senderid", pSenderID);
                dbClient.AddParamWithValue("receiverid", mHabbo.mID);
                dbClient.ExecuteQuery("DELETE FROM console_friends WHERE senderid = @senderid AND receiverid = @receiverid AND accepted = '0'");
            }
        }

        /// <summary>
        /// Removes every request still pending for the owner, from any sender.
        /// </summary>
        public void DeclineAllBuddyRequests()
        {
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("receiverid", mHabbo.mID);
                dbClient.ExecuteQuery("DELETE FROM console_friends WHERE receiverid = @receiverid AND accepted = '0'");
            }
        }

        /// <summary>
        /// Deletes the accepted row in either direction, then removes each user from the other's
        /// in-memory list; the friend's list changes only if that friend is online. No notice is
        /// sent to either side, and RemoveFriend ignores an ID that is not present.
        /// </summary>
        public void DeleteBuddy(int pBuddyID)
        {
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("senderid", pBuddyID);
                dbClient.AddParamWithValue("receiverid", mHabbo.mID);
                dbClient.ExecuteQuery("DELETE FROM console_friends WHERE ((senderid = @senderid AND receiverid = @receiverid) OR (senderid = @receiverid AND receiverid = @senderid)) AND accepted = '1'");
            }
            RemoveFriend(pBuddyID);
            if (Core.ClientManager.GetClientByHabbo(pBuddyID) != null) 
                Core.ClientManager.GetClientByHabbo(pBuddyID).mConsole.RemoveFriend(mHabbo.mID);
        }

        /// <summary>
        /// Deletes all accepted rows where the owner is on either side, then empties both sides of
        /// each in-memory friendship, again touching only the friends who are online.
        /// </summary>
        public void DeleteAllBuddies()
        {
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("userid", mHabbo.mID);
                dbClient.ExecuteQuery("DELETE FROM console_friends WHERE (senderid = @userid OR receiverid = @userid) AND accepted = '1'");
            }
            // The keys are copied first because RemoveFriend changes mBuddies; enumerating the
            // dictionary itself while removing from it would throw InvalidOperationException.
            foreach (int buddyID in new List<int>(this.mBuddies.Keys))
            {
                RemoveFriend(buddyID);
                if (Core.ClientManager.GetClientByHabbo(buddyID) != null)
                    Core.ClientManager.GetClientByHabbo(buddyID).mConsole.RemoveFriend(mHabbo.mID);
            }
        }

        /// <summary>
        /// pIsNew false skips the list, and a known ID keeps its existing entry; pNotice alone
        /// decides whether the owner's client is told.
        /// </summary>
        public void AddFriend(Habbo pBuddy, bool pIsNew, bool pNotice)
        {
            if (pIsNew && !mBuddies.ContainsKey(pBuddy.mID))
                mBuddies.Add(pBuddy.mID, pBuddy);

            if (pNotice)
            {
                // The new buddy goes as one entry of the friend list (12).
                ResponseBuilder response = new ResponseBuilder(Responses.MessengerAddBuddy);
                response.AppendInt32(pBuddy.mID);
                response.AppendString(pBuddy.mName);
                // Gender 'M' is sent as 1; any other value is sent as 0.
                response.AppendInt32((pBuddy.mGender == 'M') ? 1 : 0);
                // Whether the buddy is online is decided at the moment the notice is built.
                response.AppendBoolean(Core.ClientManager.GetClientByHabbo(pBuddy.mID) != null);
                response.AppendBoolean(true);
                response.AppendString(pBuddy.mFigure);
                response.AppendInt32(0);
                response.AppendString(pBuddy.mMotto);
                response.AppendString(pBuddy.mLastVisit);
                response.AppendString(pBuddy.mRealName);
                response.AppendString(pBuddy.mFacebookID);
                mHabbo.mClient.SendMessage(response);
            }
        }

        public void RemoveFriend(int pBuddyID)
        {
            if (mBuddies.ContainsKey(pBuddyID))
                mBuddies.Remove(pBuddyID);
        }
  
        /// <summary>
        /// Delivers only to a receiver who is online at call time; nothing is stored, so a message
        /// to an offline user is dropped. It carries the sender's ID and the text.
        /// </summary>
        public void SendInstantMessage(int pReceiver, string pMessage)
        {
            if (Core.ClientManager.GetClientByHabbo(pReceiver) != null)
            {
                ResponseBuilder response = new ResponseBuilder(Responses.MessengerWhisper);
                response.AppendInt32(this.mHabbo.mID);
                response.AppendString(pMessage);
                Core.ClientManager.GetClientByHabbo(pReceiver).SendMessage(response);
            }
        }
        /// <summary>
        /// The toid condition limits deletion to mail addressed to the owner; any other message ID
        /// matches no row.
        /// </summary>
        public void DeleteMessage(int pMessageID)
        {
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("id", pMessageID);
                dbClient.AddParamWithValue("to", mHabbo.mID);
                dbClient.ExecuteQuery("DELETE FROM console_mail WHERE id = @id AND toid = @to");
            }
        }

        /// <summary>
        /// Reloads mBuddies without sending add notices, then returns as a string a body of 0
        /// followed by the friend count.
        /// </summary>
        public string GetUpdates()
        {
            LoadBuddies(false);
            ResponseBuilder response = new ResponseBuilder();
            response.AppendInt32(0);
            response.AppendInt32(mBuddies.Count);
            return response.ToString();
        }

        /// <summary>
        /// Builds one message with the sender's ID and text and sends it to each listed receiver
        /// who is online; offline ones are skipped, and an ID listed twice receives it twice.
        /// </summary>
        internal void SendRoomInvite(string pMessage, List<int> pReceiverList)
        {
            ResponseBuilder response = new ResponseBuilder(Responses.MessengerIvite);
            response.AppendInt32(this.mHabbo.mID);
            response.AppendString(pMessage);
            foreach (int receiver in pReceiverList)
            {
                if (Core.ClientManager.GetClientByHabbo(receiver) != null)
                {
                    Core.ClientManager.GetClientByHabbo(receiver).SendMessage(response);
                }
            }
        }
    }
}
