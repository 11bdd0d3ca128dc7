/*
 * Tracks help calls in memory. AddMessage stores each call in a Hashtable under the lowest free
 * integer id, and calls are found by id or by sender. PickupMessage marks a call as taken, and
 * SendReply sends text back to the sender when they are online. Init starts a background thread
 * that every 10 seconds deletes calls picked up some minutes earlier, and each deletion is
 * announced to clients before the entry is removed.
 */
#region

using System;
using System.Collections;
using System.Threading;

#endregion

namespace Chop.Game.Moderation
{
    public class CryForHelp
    {
        public int ID;
        public string Username;
        public string IP;
        public DateTime Sent;
        public DateTime Picked;
        public string Message;
        public int RoomID;
        public string RoomName;
        public bool pickedUp;

        /// <summary>
        /// Sent is stamped here; Picked keeps its default value and pickedUp stays false until
        /// PickupMessage sets them.
        /// </summary>
        public CryForHelp(int mID, string mUsername, string mIP, string mMessage, int mRoomID, string mRoomName)
        {
            ID = mID;
            Username = mUsername;
            IP = mIP;
            Sent = DateTime.Now;
            Message = mMessage;
            RoomID = mRoomID;
            RoomName = mRoomName;
        }

        /// <summary>
        /// Writes the id, a true flag, the sent time after a "Sent: " label, the sender, the text,
        /// the room id, the room name, the value 1 and the room id a second time.
        /// </summary>
        public string ToFuseString()
        {
            var mResponse = new Response();
            mResponse.AppendWired(ID);
            mResponse.AppendChar(2);
            mResponse.AppendWiredBoolean(true);
            mResponse.Append("Sent: ");
            mResponse.AppendString(Sent);
            mResponse.AppendString(Username);
            mResponse.AppendString(Message);
            mResponse.AppendWired(RoomID);
            mResponse.AppendChar(2);
            mResponse.AppendString(RoomName);
            mResponse.AppendWired(1);
            mResponse.AppendChar(2);
            mResponse.AppendWired(RoomID);
            return mResponse.ToString();
        }
    }

    public class CryForHelpManager
    {
        private Hashtable mMessages;
        private Thread Cleaner;

        #region Code

        public CryForHelpManager()
        {
            mMessages = new Hashtable();
        }

        public void Init()
        {
            // The cleaner loops forever, and each call to Init starts one more cleaner thread.
            Cleaner = new Thread(deleteSolvedCFHs);
            Cleaner.Start();
        }

        /// <summary>
        /// Returns the first call from that user that is not yet picked up, or null when there is
        /// none.
        /// </summary>
        public CryForHelp GetMessage(string pUsername)
        {
            lock (mMessages)
                foreach (CryForHelp Message in mMessages.Values)
                    if (Message.Username == pUsername && Message.pickedUp == false)
                        return Message;

            return null;
        }

        public CryForHelp GetMessage(int pID)
        {
            lock (mMessages)
                foreach (CryForHelp Message in mMessages.Values)
                    if (Message.ID == pID)
                        return Message;
            return null;
        }

        public void DeleteMessage(int pID)
        {
            // Iterates over a copy so that the Remove below does not change the table being
            // enumerated.
            Hashtable _TMessages = (Hashtable) mMessages.Clone();

            foreach (CryForHelp Message in _TMessages.Values)
                if (Message.ID == pID)
                {
                    var mResponse = new Response(273);
                    mResponse.AppendWired(pID);
                    mResponse.AppendChar(2);
                    // Every entry matching the id is announced with a response carrying that id
                    // before it is removed; an unknown id sends nothing.
                    Core.ClientManager.SendMessage(mResponse, "fuse_receive_calls_for_help");
                    lock (mMessages)
                        mMessages.Remove(pID);
                }
        }

        public void AddMessage(string Username, string IP, string Message, int RoomID, string RoomName)
        {
            // Reuses the lowest free id, so ids of deleted calls come back; the id is chosen and
            // added under the lock, so two calls can't get the same one.
            lock (mMessages)
            {
                int pID = getFreeID();
                mMessages.Add(pID, new CryForHelp(pID, Username, IP, Message, RoomID, RoomName));
            }
        }

        public void SendReply(int messageID, string message)
        {
            CryForHelp Message = GetMessage(messageID);

            // Does nothing when the call is gone or its sender has no connected client.
            if (Message == null || Core.ClientManager.GetClientByHabbo(Message.Username) == null)
                return;

            var mResponse = new Response(274);
            mResponse.AppendString(message);

            Core.ClientManager.GetClientByHabbo(Message.Username).SendMessage(mResponse);
        }

        public void PickupMessage(int messageID)
        {
            CryForHelp Message = GetMessage(messageID);

            // A call already deleted, or an unknown id, is left alone.
            if (Message == null)
                return;
            Message.pickedUp = true;
            Message.Picked = DateTime.Now;
        }

        private int getFreeID()
        {
            // Scans upward from 0 for the first unused key: with keys 0, 1 and 3 it returns 2. It
            // takes no lock of its own.
            int i = 0;
            while (mMessages.ContainsKey(i)) i++;
            return i;
        }

        private void deleteSolvedCFHs()
        {
            while (true)
            {
                Hashtable _TMessages = (Hashtable) mMessages.Clone();

                foreach (CryForHelp Message in _TMessages.Values)
                    if (Message.pickedUp == true && (DateTime.Now - Message.Picked).Minutes >= 5)
                        DeleteMessage(Message.ID);

                Thread.Sleep(10000);
            }
        }

        #endregion
    }
}
