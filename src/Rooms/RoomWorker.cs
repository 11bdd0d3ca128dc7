/*
 * Runs up to 50 rooms on one dedicated thread, calling each room's Run every 500 milliseconds.
 * RoomManager adds and removes the rooms. The list is changed and ticked under mLocker, which is
 * static and therefore shared by every worker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Chop.Game.Rooms
{
    class RoomWorker
    {
        private static readonly object mLocker = new object();
        private List<Room> mRooms = new List<Room>(MAX_ROOMS_PER_THREAD);
        private Thread      mRunner;
        private Boolean     mAlive = true;
        private const byte  MAX_ROOMS_PER_THREAD = 50;

        internal bool IsFull
        {
            // Full at exactly MAX_ROOMS_PER_THREAD rooms, at which point Add refuses further
            // rooms.
            get { return mRooms.Count == MAX_ROOMS_PER_THREAD; }
        }

        internal bool IsEmpty
        {
            get { return mRooms.Count == 0; }
        }

        internal bool Add(Room room)
        {
            // Returns false for a room already held or for a full worker, so the caller can try
            // the next worker.
            if (mRooms.Contains(room) || mRooms.Count == MAX_ROOMS_PER_THREAD)
                return false;

            lock (mLocker)
            {
                mRooms.Add(room);
                return true;
            }
        }

        internal bool Remove(Room room)
        {
            if (!mRooms.Contains(room)) return false;
            lock (mLocker)
                mRooms.Remove(room);
            return true;
        }

        internal bool Contains(Room room)
        {
            return mRooms.Contains(room);
        }

        internal void Start()
        {
            mRunner = new Thread(new ThreadStart(Run))
            {
                Name = "Room worker",
                Priority = ThreadPriority.Normal
            };
            mRunner.Start();
        }

        internal void Stop()
        {
            if (!mAlive || this.mRunner == null || !this.mRunner.IsAlive) return;
            // Clearing mAlive ends the loop after the current sleep; Stop then waits for the
            // thread to exit before dropping the list and the thread.
            mAlive = false;
            while (this.mRunner.IsAlive) ;
            FreeResources();
        }

        private void Run()
        {
            const short UPDATE_TIME = 500;

            // The lock covers a whole pass, so Add and Remove wait until every room in the list
            // has run.
            while (mAlive)
            {
                lock (mLocker)
                    foreach (Room room in mRooms)
                    {
                        room.Run();
                    }

                Thread.Sleep(UPDATE_TIME);
            }
        }

        private void FreeResources()
        {
            mRooms = null;
            mRunner = null;
        }
    }
}
