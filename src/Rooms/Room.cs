/*
 * Runs one loaded room: its users, the walkable grid taken from the room template, the pathfinder
 * and the square triggers, and it broadcasts what happens to everyone inside. Load reads the room
 * row and resolves its template. Init, called lazily by the first AddUser, builds the pathfinder
 * and the trigger grid from that template. A RoomWorker thread calls Run on each tick, which moves
 * each walking user one square and sends one batched status update. AddUser and RemoveUser keep
 * mUsers and the occupancy grid in step, and removing the last user hands the room to
 * RoomManager.RemoveRoom, which disposes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Chop.Database;
using Chop.Game.User;
using Chop.Rooms;

namespace Chop.Game.Rooms
{
    public class Room : NavigatorRoom, IDisposable
    {
        /// <summary>
        /// Keyed by each user's dynamic ID from GenerateDynamicID; Visitors reports its count.
        /// </summary>
        public Dictionary<Int32, RoomUser> mUsers;
        public RoomTemplate mTemplate;
        public IHIPathfinder mPathfinder;
        /// <summary>
        /// 1 marks a free walkable square and 0 a blocked or occupied one; Run, AddUser and
        /// RemoveUser flip entries as users move in and out.
        /// </summary>
        public byte[,] mDynamicHeightmap;
        public SquareState[,] mSquareMap;
        /// <summary>
        /// Indexed like the heightmap, with null where a square has no trigger.
        /// </summary>
        public RoomTrigger[,] mTriggers;

        public override Int32 Visitors { get { return mUsers.Count; } }

        public Room()
        {
            mUsers = new Dictionary<Int32, RoomUser>();
        }

        #region Initializer
        public static Room Load(Int32 pID)
        {
            Room ret = new Room();
            using (DatabaseClient dbClient = Core.DatabaseManager.GetClient())
            {
                dbClient.AddParamWithValue("id", pID);
                ret.Parse(dbClient.ReadDataRow("SELECT * FROM rooms WHERE id = @id"));
            }
            // Resolved by model name after the row is parsed; GetTemplate returns null when no
            // template has that name.
            ret.mTemplate = Core.RoomTemplateManager.GetTemplate(ret.mModel);
            return ret;
        }

        public virtual void Init()
        {
            mPathfinder = new IHIPathfinder();

            // Plain array assignment, so the room works on the template's own heightmap and square
            // arrays, and occupancy marks written here are visible through the template object
            // too.
            mDynamicHeightmap = mTemplate.mDynamicHeightmap;
            // Sized from the heightmap's two dimensions, so a trigger coordinate outside that grid
            // throws IndexOutOfRangeException in the loop below.
            mTriggers = new RoomTrigger[mDynamicHeightmap.GetLength(0), mDynamicHeightmap.GetLength(1)];
            mSquareMap = mTemplate.mSquares;

            foreach (RoomTrigger trigger in Core.RoomTemplateManager.GetTriggers(mModel))
                this.mTriggers[trigger.mX, trigger.mY] = trigger;

            mPathfinder.ApplyCollisionMap(mDynamicHeightmap, mTemplate.mDynamicHeight, mSquareMap);

            // Only templates that carry public room items get these jump limits.
            if (mTemplate.Publicroom_items != String.Empty)
            {
                mPathfinder.MinJump = 0.5f;
                mPathfinder.MaxJump = 0.0f;
            }
        }

        public virtual void Destroy()
        {
            Core.RoomManager.RemoveRoom(this);
        }
        #endregion

        #region IDisposable

        private bool _disposed = false;

        public void Dispose()
        {
            // Suppressing finalization follows the standard pattern; a second Dispose does nothing
            // because _disposed is already set.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                // Managed references are dropped only on an explicit Dispose, and the finalizer
                // path just sets the flag; after disposal mUsers is null, so the room must not be
                // run or messaged again.
                if (disposing)
                {
                    this.mUsers = null;
                    this.mTemplate = null;
                }

                this._disposed = true;
            }
        }

        ~Room()
        {
            Dispose(false);
        }
        #endregion

        public virtual void Run()
        {
            // Each changed user's status string is gathered into statusRB and sent once at the
            // end, prefixed by the number of units that changed.
            ResponseBuilder roomUpdate = new ResponseBuilder((Int16)ResponseOutgoing.ROOM_UPDATE);
            Int32 updatedUnits = 0;
            ResponseBuilder statusRB = new ResponseBuilder();

            try
            {
                foreach (RoomUser user in mUsers.Values)
                {
                    // Users who are neither walking nor flagged are left out of this tick's
                    // message.
                    if (!user.mIsWalking && !user.mStatusUpdated)
                        continue;
                    // A standing user with a pending status change is sent once and the flag is
                    // cleared, so the next tick skips them.
                    if (user.mStatusUpdated && !user.mIsWalking)
                    {
                        user.mStatusUpdated = false;
                        statusRB.Append(user.ToStatusString());
                        updatedUnits++;
                        continue;
                    }

                    // Only path[0] and path[1], the next square, are used; an empty array ends the
                    // walk.
                    byte[] path = mPathfinder.Path(user.mX, user.mY, user.mWalkingX, user.mWalkingY);

                    if (path.Length == 0)
                    {
                        // A user who stopped without an "mv" status has already been settled, so
                        // they stop walking and are not counted again.
                        if (!user.mStatuses.ContainsKey("mv"))
                        {
                            user.mIsWalking = false;
                            continue;
                        }
                        // This is the arrival status: the user stops walking, loses "mv" and may
                        // sit or lie.
                        updatedUnits++;

                        user.mIsWalking = false;
                        user.RemoveStatus("mv", false);

                        // On a chair or bed square the user gets "sit" or "lay" with that square's
                        // height as the value, and the square's trigger, if any, runs before the
                        // status is sent.
                        if (mSquareMap[user.mX, user.mY] == SquareState.Chair)
                            user.AddStatus("sit", mTemplate.mDynamicHeight[user.mX, user.mY], false);
                        else if (mSquareMap[user.mX, user.mY] == SquareState.Bed)
                            user.AddStatus("lay", mTemplate.mDynamicHeight[user.mX, user.mY], false);

                        CheckTrigger(user);

                        statusRB.Append(user.ToStatusString());
                    }
                    else
                    {
                        updatedUnits++;

                        if (mSquareMap[path[0], path[1]] == SquareState.Closed)
                            Console.WriteLine("Pathfinder sucks :(");

                        // The old square is freed and the next one taken before the move, so the
                        // grid always marks where the user is heading.
                        mDynamicHeightmap[user.mX, user.mY] = 1;
                        mDynamicHeightmap[path[0], path[1]] = 0;

                        // Example: stepping from (3,4) to (4,5) raises both coordinates, so
                        // Rotation.Calculate gives 3, and the head turns the same way.
                        user.mBodyRotation = Rotation.Calculate(user.mX, user.mY, path[0], path[1]);
                        user.mHeadRotation = user.mBodyRotation;

                        // Any sit or lay from the previous square is dropped, and "mv" carries the
                        // next square as "x,y,height", e.g. "4,5,0".
                        user.RemoveStatus("sit", false);
                        user.RemoveStatus("lay", false);
                        user.AddStatus("mv", path[0].ToString() + "," + path[1].ToString() + "," + mTemplate.mDynamicHeight[path[0], path[1]].ToString(), false);
                        // The status is appended before mX and mY change, so it pairs the old
                        // position with the "mv" target.
                        statusRB.Append(user.ToStatusString());

                        user.mX = path[0];
                        user.mY = path[1];
                        user.mHeight = mTemplate.mDynamicHeight[path[0], path[1]];
                    }
                }
            }
            catch (InvalidOperationException) { }
            catch (Exception e)
            {
                // Any exception ends the user loop early. An InvalidOperationException, which a
                // Dictionary enumeration throws when mUsers changes mid-loop, is swallowed
                // silently, and other exceptions are printed. The update below is still sent for
                // the users handled so far.
                Console.WriteLine(e);
            }
            // Nothing is sent on a tick where no unit changed.
            if (updatedUnits > 0)
            {
                roomUpdate.AppendInt32(updatedUnits);
                roomUpdate.Append(statusRB.ToString());
                SendMessage(roomUpdate);
            }
        }

        public void CheckTrigger(RoomUser pUser)
        {
            // Looks up the square the user now stands on; only trigger names beginning with
            // "curtains" have an effect here.
            RoomTrigger trigger = mTriggers[pUser.mX, pUser.mY];
            if (trigger == null)
                return;

            if (trigger.mName.StartsWith("curtains"))
            {
                // The user is stopped from walking and told so by a message sent to them alone,
                // while everyone in the room gets the trigger's "close" state.
                pUser.mCanWalk = false;
                ResponseBuilder curtainsForYou = new ResponseBuilder((Int16)ResponseOutgoing.ROOM_CANAMOVE);
                pUser.mClient.SendMessage(curtainsForYou);
                SendTriggerState(trigger.mName, "close");
            }
        }

        /// <summary>
        /// The payload is the trigger name, a space, and then the state, such as the name followed
        /// by " close".
        /// </summary>
        public void SendTriggerState(String pName, String pState)
        {
            ResponseBuilder triggerMessage = new ResponseBuilder((Int16)ResponseOutgoing.ROOM_FURNITURE_STATE_UPDATE);
            triggerMessage.Append(pName);
            triggerMessage.Append(' ');
            triggerMessage.Append(pState);
            SendMessage(triggerMessage);
        }

        /// <summary>
        /// The same message type, carrying only the name and no state.
        /// </summary>
        public void SendTriggerState(String pName)
        {
            ResponseBuilder triggerMessage = new ResponseBuilder((Int16)ResponseOutgoing.ROOM_FURNITURE_STATE_UPDATE);
            triggerMessage.Append(pName);
            SendMessage(triggerMessage);
        }

        public ResponseBuilder GetAllStatuses()
        {
            ResponseBuilder builder = new ResponseBuilder((Int16)ResponseOutgoing.ROOM_UPDATE);
            return builder;
        }

        public ResponseBuilder GetAllDetails()
        {
            ResponseBuilder builder = new ResponseBuilder((Int16)ResponseOutgoing.ROOM_UNITS);
            return builder;
        }

        public void SendDetails(RoomUser pUser)
        {
            // Skipped when no user in the room has this Habbo's name, so the user must already be
            // in mUsers.
            if (!ContainsUser(pUser.mClient.mHabbo.mName)) return;

            ResponseBuilder details = new ResponseBuilder((Int16)ResponseOutgoing.ROOM_UNITS);
            // A count of 1, then that one user's fields from AddToMessage; it goes to everyone,
            // including the new user.
            details.AppendInt32(1);
            pUser.AddToMessage(details);

            SendMessage(details);
        }

        #region Users
        /// <summary>
        /// Order matters: the user must be in mUsers before SendDetails, which checks membership by
        /// name, and Init must run before the door square is marked, because the grid exists only
        /// after Init.
        /// </summary>
        public void AddUser(RoomUser pRoomUser)
        {
            pRoomUser.mClient.mRoom = this;
            // Position and facing start at the template's door, and Door_z serves as both body and
            // head rotation.
            pRoomUser.mDynamicID = GenerateDynamicID();
            pRoomUser.mX = mTemplate.Door_x;
            pRoomUser.mY = mTemplate.Door_y;
            pRoomUser.mHeight = mTemplate.Door_h;
            pRoomUser.mBodyRotation = mTemplate.Door_z;
            pRoomUser.mHeadRotation = mTemplate.Door_z;

            mUsers.Add(pRoomUser.mDynamicID, pRoomUser);

            this.SendDetails(pRoomUser);

            pRoomUser.mClient.RegisterRoom();
            pRoomUser.mClient.RegisterCatalogue();
            // Init runs only once, on the first user, because mPathfinder stays null until then.
            if (mPathfinder == null) Init();
            mDynamicHeightmap[pRoomUser.mX, pRoomUser.mY] = 0;
        }

        public void RemoveUser(RoomUser user)
        {
            // The square is freed and the client's room links are cleared before the membership
            // change below.
            mDynamicHeightmap[user.mX, user.mY] = 1;
            user.mClient.UnRegisterRoom();
            user.mClient.UnRegisterCatalogue();
            user.mClient.mRoom = null;
            user.mClient.mRoomUser = null;

            // When the last user leaves, the room is destroyed instead: RoomManager detaches and
            // disposes it, so the user is never taken out of mUsers and no leave message is sent.
            if (mUsers.Count == 1)
            {
                Destroy();
            }
            else
            {
                mUsers.Remove(user.mDynamicID);
                ResponseBuilder leaving = new ResponseBuilder((Int16)ResponseOutgoing.ROOM_UNIT_LEAVE);
                // The leave message carries the dynamic ID as a string.
                leaving.AppendString(user.mDynamicID.ToString());
                SendMessage(leaving);
            }
        }

        /// <summary>
        /// Returns the lowest non-negative ID not in use, so IDs freed by leaving users are reused.
        /// Example: with 0, 1 and 3 taken it returns 2.
        /// </summary>
        public Int32 GenerateDynamicID()
        {
            Int32 i = 0;
            while (mUsers.ContainsKey(i)) i++;
            return i;
        }
        #endregion

        #region Grabbers
        /// <summary>
        /// Linear scan by Habbo name that returns the first match or null.
        /// </summary>
        public RoomUser GetUser(String pName)
        {
            foreach (RoomUser user in mUsers.Values)
                if (user.mClient.mHabbo.mName == pName)
                    return user;
            return null;
        }

        public RoomUser GetUser(Int32 pDynID)
        {
            foreach (RoomUser user in mUsers.Values)
                if (user.mDynamicID == pDynID)
                    return user;
            return null;
        }

        public Boolean ContainsUser(String pName)
        {
            return GetUser(pName) != null;
        }

        public RoomTrigger GetTrigger(byte pX, byte pY)
        {
            return mTriggers[pX, pY];
        }
        #endregion

        #region Messages
        /// <summary>
        /// Sends through the client reached via the user's Habbo, whereas the other senders use the
        /// user's own client.
        /// </summary>
        public void SendMessage(ResponseBuilder pResponse)
        {
            foreach (RoomUser user in mUsers.Values)
                user.mClient.mHabbo.mClient.SendMessage(pResponse);
        }

        /// <summary>
        /// Example: with pMinRank 4, a rank 5 user receives the message and a rank 3 user does not.
        /// </summary>
        public void SendMessage(ResponseBuilder pResponse, byte pMinRank)
        {
            foreach (RoomUser user in mUsers.Values)
                if (user.mClient.mHabbo.mRank >= pMinRank)
                    user.mClient.SendMessage(pResponse);
        }

        /// <summary>
        /// Reaches users who have rights and the owner.
        /// </summary>
        public void SendMessageToRights(ResponseBuilder pResponse)
        {
            foreach (RoomUser user in mUsers.Values)
                if (user.mHasRights || user.mIsOwner)
                    user.mClient.SendMessage(pResponse);
        }

        public void Chat(RoomUser pUser, String pMessage)
        {
            ResponseBuilder talk = new ResponseBuilder((Int16)ResponseOutgoing.ROOM_UNIT_CHAT);
            talk.AppendInt32(pUser.mDynamicID);
            talk.AppendString(pMessage);
            SendMessage(talk);
        }

        public void Shout(RoomUser pUser, String pMessage)
        {
            ResponseBuilder shout = new ResponseBuilder((Int16)ResponseOutgoing.ROOM_UNIT_SHOUT);
            shout.AppendInt32(pUser.mDynamicID);
            shout.AppendString(pMessage);
            SendMessage(shout);
        }

        /// <summary>
        /// The receiver must be in the room. The sender always gets the bubble, and the receiver
        /// gets it as well unless they are the sender, so whispering to oneself sends a single
        /// copy.
        /// </summary>
        public void Whisper(RoomUser pUser, String pReceiverName, String pMessage)
        {
            if (!ContainsUser(pReceiverName)) return;

            ResponseBuilder bubble = new ResponseBuilder((Int16)ResponseOutgoing.ROOM_UNIT_WHISPER);
            bubble.AppendInt32(pUser.mDynamicID);
            bubble.AppendString(pMessage);
            pUser.mClient.SendMessage(bubble);

            if (pReceiverName != pUser.mClient.mHabbo.mName)
                GetUser(pReceiverName).mClient.SendMessage(bubble);
        }
        #endregion
    }
}
