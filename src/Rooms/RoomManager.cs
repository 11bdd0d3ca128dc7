/*
 * Keeps every loaded room by ID and spreads the rooms over RoomWorker threads that tick them.
 * AddRoom registers a room and gives it to the first worker with space, starting a new worker when
 * none accepts it. RemoveRoom, reached from Room.Destroy, unregisters the room, disposes it and
 * detaches it from its worker.
 */
using System;
using System.Collections.Generic;
using Chop.Rooms;

namespace Chop.Game.Rooms
{
    public class RoomManager
    {
        private List<RoomWorker> mRoomWorkerList;
        public Dictionary<Int32, Room> mRooms;

        public RoomManager()
        {
            this.mRooms = new Dictionary<Int32, Room>();
            this.mRoomWorkerList = new List<RoomWorker>();
        }

        public void Init()
        {
        }

        #region Grabber
        public void AddRoom(Room pRoom)
        {
            // Dictionary.Add throws ArgumentException for an ID already present, before any worker
            // gets the room.
            mRooms.Add(pRoom.mID, pRoom);
            foreach (RoomWorker worker in this.mRoomWorkerList)
                if (worker.Add(pRoom))
                    return;
            // With 50 rooms per worker, the 51st room starts a second worker.
            RoomWorker workerr = new RoomWorker();
            workerr.Add(pRoom);
            workerr.Start();
            this.mRoomWorkerList.Add(workerr);
        }

        public void RemoveRoom(Room pRoom)
        {
            mRooms.Remove(pRoom.mID);
            pRoom.Dispose();
            foreach (RoomWorker worker in this.mRoomWorkerList)
            {
                if (worker.Remove(pRoom))
                    return;
            }
        }

        public Boolean ContainsRoom(Int32 pID)
        {
            return mRooms.ContainsKey(pID);
        }

        public Room GetRoom(Int32 pID)
        {
            Room result;
            if (mRooms.TryGetValue(pID, out result))
                return result;
            return null;
        }

        public List<Room> GetRooms(Int32 pCategoryID)
        {
            List<Room> rooms = new List<Room>();
            foreach (Room room in mRooms.Values)
                if (room.mCategory == pCategoryID)
                    rooms.Add(room);
            return rooms;
        }

        public Dictionary<Int32, Room> GetRooms()
        {
            // Returns the live dictionary, not a copy.
            return mRooms;
        }
        #endregion
    }
}
