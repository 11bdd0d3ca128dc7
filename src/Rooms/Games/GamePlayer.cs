/*
 * A room user who belongs to the game held by its client, carrying a team byte and a score. It
 * writes itself out as one player entry of a game message.
 */
#region

using System;
using Chop.Game.User;

#endregion

namespace Chop.Game.Rooms.Games
{
    /// <summary>
    /// Virtual / Game Player
    /// </summary>
    public class GamePlayer : RoomUser
    {
        public byte mTeamID;
        public ushort mScore;

        /// <summary>
        /// Gets virtual game of the room user.
        /// </summary>
        public VirtualGame Game
        {
            get { return mClient.mGame; }
        }

        /// <summary>
        /// Players game info
        /// </summary>
        /// <param name="b"> TeamID</param>
        /// <returns>Game Info</returns>
        public string ToFuseString(byte b)
        {
            Response mResponse = new Response();

            System.Console.WriteLine(mDynamicID + "!");

            mResponse.AppendWired(0);
            // The caller's b goes here near the start, while mTeamID is written near the end, so
            // one entry can carry two different values.
            mResponse.AppendWired(b);

            // Uses the same position block (x, y, height, body rotation, then 0 and -1) as each
            // player entry in GameRoom.Run's updates.
            mResponse.AppendWired(mX);
            mResponse.AppendWired(mY);
            mResponse.AppendWired(mHeight);
            mResponse.AppendWired(mBodyRotation);
            mResponse.AppendWired(0);
            mResponse.AppendWired(-1);

            mResponse.AppendString(mClient.mHabbo.mName);
            mResponse.AppendString(mClient.mHabbo.mMotto);
            mResponse.AppendString(mClient.mHabbo.mFigure);
            mResponse.AppendString(mClient.mHabbo.mGender);

            mResponse.AppendWired(mTeamID);
            mResponse.AppendWired(mDynamicID);

            return mResponse.ToString();
        }
    }
}
