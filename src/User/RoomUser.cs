/*
 * Tracks one client inside a room: dynamic ID, square, walking target, height, facing, rights and
 * a keyed set of statuses. It turns that state into the protocol strings that Room sends. Room.Run
 * reads and updates the walking fields and calls ToStatusString. AddStatus and RemoveStatus change
 * statuses under a lock on mStatuses, and the timed overloads remove a status again on a pool
 * thread after a delay. AddToMessage writes the full details sent when a user enters, and Destroy
 * leaves the room through Room.RemoveUser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Chop.Game.User
{
    public class RoomUser
    {
        #region Variables
        public GameClient mClient;
        /// <summary>
        /// Assigned by Room.AddUser and used as the key in the room's user table.
        /// </summary>
        public Int32 mDynamicID;
        public Byte mX;
        public Byte mY;
        public Boolean mIsWalking;
        /// <summary>
        /// Set when a status changes with pUpdateInRoom; Room.Run clears it after sending a
        /// standing user's status.
        /// </summary>
        public Boolean mStatusUpdated;
        /// <summary>
        /// The destination square, which Room.Run paths toward while mIsWalking is set.
        /// </summary>
        public Byte mWalkingX;
        public Byte mWalkingY;
        public Double mHeight;
        public Byte mBodyRotation;
        public Byte mHeadRotation;

        public Int32 mEnteringRoomID;
        public bool mHasRights;
        public bool mIsOwner;

        public Dictionary<String, Object> mStatuses;
        public bool mCanWalk = true;

        public bool[] mRoomEnterChecks = new bool[2];

        public RoomUser()
        {
            mStatuses = new Dictionary<String, Object>();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Fields go out as dynamic ID, x, y, height, body rotation and head rotation, followed by
        /// the status text.
        /// </summary>
        public String ToStatusString()
        {
            ResponseBuilder bob = new ResponseBuilder();
            bob.AppendInt32(mDynamicID);
            bob.AppendInt32(mX);
            bob.AppendInt32(mY);
            bob.AppendString(mHeight.ToString());
            bob.AppendInt32(mBodyRotation);
            bob.AppendInt32(mHeadRotation);
            String status = "";
            // Statuses are read and changed under their own lock, since a timed one is removed on
            // a pool thread.
            lock (mStatuses)
                foreach (String key in mStatuses.Keys)
                {
                    status += key;
                    // Each status is written as "key value/", or as just "key/" when the value
                    // prints as empty; a walking user might show "mv 4,5,0/".
                    if (mStatuses[key].ToString() != "") status += " " + mStatuses[key];
                    status += '/';
                }
            bob.AppendString(status);
            return bob.ToString();
        }

        public void AddStatus(String pKey, Object pValue, Boolean pUpdateInRoom)
        {
            lock (mStatuses)
            {
                // Removing first replaces an existing value instead of letting Dictionary.Add
                // throw on a duplicate key.
                if (mStatuses.ContainsKey(pKey))
                    mStatuses.Remove(pKey);
                mStatuses.Add(pKey, pValue);
            }

            if (pUpdateInRoom)
                mStatusUpdated = true;
        }

        public void AddStatus(String pKey, Object pValue, Boolean pUpdateInRoom, Int32 pSleepTime)
        {
            lock (mStatuses)
            {
                if (mStatuses.ContainsKey(pKey))
                    mStatuses.Remove(pKey);
                mStatuses.Add(pKey, pValue);
            }

            if (pUpdateInRoom)
                mStatusUpdated = true;

            // The delegate runs RemoveStatus(key, update, delay) on a pool thread, which sleeps
            // for the delay and then removes the key; a zero or negative delay schedules nothing.
            if (pSleepTime > 0)
                new StatusDelegate(RemoveStatus).BeginInvoke(pKey, pUpdateInRoom, pSleepTime, null, null);
        }

        public void AddStatus(String pKey, Boolean pUpdateInRoom, Int32 pSleepTime)
        {
            lock (mStatuses)
            {
                if (mStatuses.ContainsKey(pKey))
                    mStatuses.Remove(pKey);
                mStatuses.Add(pKey, "");
            }

            if (pUpdateInRoom)
                mStatusUpdated = true;

            if (pSleepTime > 0)
                new StatusDelegate(RemoveStatus).BeginInvoke(pKey, pUpdateInRoom, pSleepTime, null, null);
        }

        public void RemoveStatus(String pKey, Boolean pUpdateInRoom)
        {
            lock (mStatuses)
            {
                if (mStatuses.ContainsKey(pKey))
                    mStatuses.Remove(pKey);
            }

            // Unlike the other overloads, this one flags an update only while the client is in a
            // room, and it needs mClient to be set.
            if (pUpdateInRoom && mClient.mRoom != null)
                mStatusUpdated = true;
        }

        /// <summary>
        /// Removes whatever value the key holds when the delay ends, including one set again in the
        /// meantime.
        /// </summary>
        public void RemoveStatus(String pKey, Boolean pUpdateInRoom, Int32 pSleepTime)
        {
            Thread.Sleep(pSleepTime);
            lock (mStatuses)
            {
                if (mStatuses.ContainsKey(pKey))
                    mStatuses.Remove(pKey);
            }

            if (pUpdateInRoom)
                mStatusUpdated = true;
        }

        public delegate void StatusDelegate(String pKey, Boolean pUpdateInRoom, Int32 pSleepTime);

        public void Destroy()
        {
            // Requires the client to be in a room; Room.RemoveUser does the rest, including
            // destroying the room when this was its last user.
            mClient.mRoom.RemoveUser(this);
        }

        public void AddToMessage(ResponseBuilder message)
        {
            // Appended in a fixed order after the count that Room.SendDetails writes, and the
            // constants below are written exactly as they stand, so any change here changes the
            // message layout.
            message.AppendInt32(mClient.mHabbo.mID);
            message.AppendString(mClient.mHabbo.mName);
            message.AppendString(mClient.mHabbo.mMotto);
            message.AppendString(mClient.mHabbo.mFigure);
            message.AppendInt32(mDynamicID);
            message.AppendInt32(mX);
            message.AppendInt32(mY);
            message.AppendString(mHeight.ToString());
            message.AppendInt32(mBodyRotation);
            message.AppendInt32(1);
            message.AppendString(mClient.mHabbo.mGender.ToString());
            message.AppendInt32(155);
            message.AppendInt32(-1);
            message.AppendInt32(-1);
            // The pool figure is sent only when the client's room lists the "hh_people_pool" cast;
            // otherwise an empty string is sent.
            message.AppendString(mClient.mRoom.mShockwaveCasts.Contains("hh_people_pool") ? mClient.mHabbo.mPoolFigure : "");
            message.AppendInt32(0);

        }
        #endregion
    }
}
