/*
 * Holds one row of the rooms table and writes it into navigator response packets. StaticParse
 * creates an instance and fills it through Parse, which reads every column and looks up the
 * owner's ID by name. IsPublic picks between two packet layouts in AddToPacket: a short one built
 * around the casts string, or a long guest-room layout. Visitors and GetCategory are not stored;
 * each call asks the room manager or the navigator manager for the current value.
 */
using System;
using Chop.Rooms;
using System.Data;
using Chop.Game.Habbos;
using Chop.Game.Rooms;

namespace Chop.Rooms {
    /// <summary>
    /// Describes a room in the navigator.
    /// </summary>
    public class NavigatorRoom {
        public int mID;
        public string mName;
        public string mDescription;
        public string mPassword;
        public int mOwnerID;
        public string mOwnerName;
        public RoomState mState;
        public int mCategory;
        public int mFloorID;
        public int mWallID;

        public string mModel;
        public bool mAllHaveRights;

        public bool mShowOwnerName;

        public string mShockwaveCasts;

        public byte mMinimumRank;

        public int mMaxVisitors;

        public bool IsPublic {
            // A room is public only when it has a non-empty casts string and an owner ID of 0. A
            // row with casts and a named owner still counts as a guest room.
            get { return !String.IsNullOrEmpty(mShockwaveCasts) && mOwnerID == 0; }
        }

        /// <summary>
        /// The count is live. It is 0 whenever the room manager does not hold this room, so
        /// unloaded rooms always report as empty.
        /// </summary>
        public virtual int Visitors {
            get {
                if (Core.RoomManager.ContainsRoom(mID))
                    return Core.RoomManager.GetRoom(mID).Visitors;
                else
                    return 0;
            }
        }

        public int MaxVisitors {
            get { return mMaxVisitors; }
        }

        /// <summary>
        /// Attempts to parse NavigatorRoom data from a DataRow.
        /// </summary>
        /// <param name="row">The DataRow containing room data.</param>
        /// <returns>An instance of the NavigatorRoom class with all of the data.</returns>
        public static NavigatorRoom StaticParse(DataRow row) {
            NavigatorRoom Room = new NavigatorRoom();
            // Parse fills an existing instance, so StaticParse is the one-call way to get a fresh
            // room from a row.
            Room.Parse(row);

            return Room;
        }

        public void Parse(DataRow row) {
            mID = Convert.ToInt32(row["id"]);
            mName = row["name"].ToString();
            mDescription = row["description"].ToString();
            mPassword = row["password"].ToString();
            mOwnerName = row["owner"].ToString();
            // The owner ID comes from the habbo manager by name. A blank or whitespace-only owner
            // gives 0, which is half of the IsPublic test.
            mOwnerID = !String.IsNullOrWhiteSpace(mOwnerName) ? Core.HabboManager.GetID(mOwnerName) : 0;
            // The integer is cast to RoomState without a range check, so any stored number becomes
            // an enum value.
            mState = (RoomState)Convert.ToInt32(row["state"]);
            mCategory = Convert.ToInt32(row["category"]);
            mFloorID = Convert.ToInt32(row["floorid"]);
            mWallID = Convert.ToInt32(row["wallid"]);
            mModel = row["model"].ToString();

            mShowOwnerName = Helper.ConvertToBool(row["showowner"]);
            mAllHaveRights = Helper.ConvertToBool(row["allrights"]);

            // A NULL column reads as DBNull, whose ToString is empty, so such rooms are never
            // public. GetRandomRooms in NavigatorManager selects exactly those rooms with "casts
            // IS NULL".
            mShockwaveCasts = row["casts"].ToString();

            mMinimumRank = Convert.ToByte(row["minrank"]);

            mMaxVisitors = Convert.ToInt32(row["maxvisitors"]);
        }

        /// <summary>
        /// Adds the specified navigator room to a server response packet.
        /// </summary>
        /// <param name="message">The ServerMessage to append the data to.</param>
        public void AddToPacket(ResponseBuilder message) {
            // The public layout sends the casts string, the capacity and the ID, but no name,
            // owner or live visitor count.
            if (IsPublic) {
                message.AppendString("IM 12 AND WHAT IS THIS?");
                message.AppendInt32(12);
                message.AppendInt32(0);
                message.AppendString(mShockwaveCasts);
                message.AppendInt32(mMaxVisitors);
                message.AppendInt32(mID);
            }
            else {
                // The guest layout is a fixed sequence that the reader consumes in order, so
                // inserting, removing or reordering an append shifts every later field.
                message.AppendInt32(mID);
                message.AppendBoolean(false);
                message.AppendString(mName);
                message.AppendString(mOwnerName);
                message.AppendInt32((int)mState);
                // Visitors is evaluated here, at packet time, so the count reflects the room
                // manager's state when the packet is built.
                message.AppendInt32(Visitors);
                message.AppendInt32(mMaxVisitors);

                message.AppendString(mDescription);
                message.AppendInt32(1);

                message.AppendBoolean(false);

                message.AppendInt32(1942);

                message.AppendInt32(mCategory);

                message.AppendInt32(1);

                message.AppendString("");
                message.AppendString("s43103s19014d5a1dc291574a508bc80a64663e61a00");
                message.AppendString("s43103s19014d5a1dc291574a508bc80a64663e61a00");

                message.AppendInt32(2);
                message.AppendString("hey i just met you");
                message.AppendString("and this is crazy");

                message.AppendInt32(0);
                message.AppendInt32(0);
                message.AppendInt32(0);
                message.AppendBoolean(true);
                message.AppendBoolean(true);
            }
        }

        /// <summary>
        /// NavigatorManager.GetCategory scans its loaded categories and returns null when none has
        /// this ID.
        /// </summary>
        public NavigatorCategory GetCategory() {
            return Core.NavigatorManager.GetCategory(this.mCategory);
        }
    }
}
