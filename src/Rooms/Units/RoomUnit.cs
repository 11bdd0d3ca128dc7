/*
 * Defines the shared state of anything placed in a room: position and destination, height, facing,
 * walking flags and a keyed set of statuses, with talking and movement left to subclasses.
 * Statuses are set and removed under a lock on their dictionary. The timed overloads of AddStatus
 * schedule a delayed RemoveStatus, so a status clears itself after a given number of milliseconds.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Chop.Game.Rooms.Units
{
    abstract class RoomUnit
    {
        Room _room;

        ushort      ID;
        String      name;
        String      motto;
        String      figure;

        internal Byte     x;
        internal Byte     y;
        internal Byte     destinationX;
        internal Byte     destinationY;
        float       height;
        Byte        bodyRotation;
        Byte        headRotation;

        public Boolean mIsWalking;
        public Boolean mStatusUpdated;
        public Boolean mCanWalk = true;
        public delegate void StatusDelegate(string pKey, bool pUpdateInRoom, int pSleepTime);

        /// <summary>
        /// Maps each status key to one value; adding a key again replaces its value.
        /// </summary>
        Dictionary<string, object> animations;

        internal RoomUnit(Room room)
        {
            _room = room;
            animations = new Dictionary<string, object>();
        }

        internal abstract void Whisper(UInt16 ID, String message);

        internal abstract void Talk(String message);

        internal abstract void Shout(String message);

        internal abstract void Move(Byte x, Byte y, Boolean warp = false);

        public void AddStatus(String pKey, Object pValue, Boolean pUpdateInRoom)
        {
            lock (animations)
            {
                // Removing first keeps Dictionary.Add from throwing ArgumentException on a
                // duplicate key.
                if (animations.ContainsKey(pKey))
                    animations.Remove(pKey);
                animations.Add(pKey, pValue);
            }

            // pUpdateInRoom can only raise mStatusUpdated, never clear it.
            if (pUpdateInRoom)
                mStatusUpdated = true;
        }

        public void AddStatus(String pKey, Object pValue, Boolean pUpdateInRoom, Int32 pSleepTime)
        {
            lock (animations)
            {
                if (animations.ContainsKey(pKey))
                    animations.Remove(pKey);
                animations.Add(pKey, pValue);
            }

            if (pUpdateInRoom)
                mStatusUpdated = true;

            // The delayed removal sleeps on a pool thread, so statuses change under their lock.
            if (pSleepTime > 0)
                new StatusDelegate(RemoveStatus).BeginInvoke(pKey, pUpdateInRoom, pSleepTime, null, null);
        }

        /// <summary>
        /// Works like the timed overload with a value but stores an empty string as the value.
        /// </summary>
        public void AddStatus(String pKey, Boolean pUpdateInRoom, Int32 pSleepTime)
        {
            lock (animations)
            {
                if (animations.ContainsKey(pKey))
                    animations.Remove(pKey);
                animations.Add(pKey, "");
            }

            if (pUpdateInRoom)
                mStatusUpdated = true;

            // A zero or negative time leaves the status in place until it is removed explicitly.
            if (pSleepTime > 0)
                new StatusDelegate(RemoveStatus).BeginInvoke(pKey, pUpdateInRoom, pSleepTime, null, null);
        }

        public void RemoveStatus(String pKey, Boolean pUpdateInRoom)
        {
            lock (animations)
            {
                if (animations.ContainsKey(pKey))
                    animations.Remove(pKey);
            }

            if (pUpdateInRoom)
                mStatusUpdated = true;
        }

        /// <summary>
        /// The StatusDelegate target, since only this overload matches its signature. After the
        /// wait it removes the key whatever value the key then holds, including one set again after
        /// the timer started.
        /// </summary>
        public void RemoveStatus(String pKey, Boolean pUpdateInRoom, Int32 pSleepTime)
        {
            Thread.Sleep(pSleepTime);
            lock (animations)
            {
                if (animations.ContainsKey(pKey))
                    animations.Remove(pKey);
            }

            if (pUpdateInRoom)
                mStatusUpdated = true;
        }
    }
}
