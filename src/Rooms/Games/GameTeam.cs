#region

using System.Collections.Generic;

#endregion

namespace Chop.Game.Rooms.Games
{
    /// <summary>
    /// A Game team.
    /// </summary>
    public struct GameTeam
    {
        public byte mID;
        private List<GamePlayer> mPlayers;
        public short mScore;

        /// <summary>
        /// A virtual team.
        /// </summary>
        /// <param name="id">ID of the team</param>
        /// <param name="playercount">The maximum amount of players the team can have.</param>
        public GameTeam(byte id, byte playercount)
        {
            mID = id;
            // The list capacity serves as the team size limit that HasOpenSpace checks against.
            mPlayers = new List<GamePlayer>(playercount);
            mScore = 0;
        }

        /// <summary>
        /// Players in the team.
        /// </summary>
        public List<GamePlayer> Players
        {
            get { return mPlayers; }
        }

        /// <summary>
        /// Does the team have open space to join with.
        /// </summary>
        public bool HasOpenSpace
        {
            // Relies on the capacity staying at its starting size; AddPlayer does not check for
            // space, and adding past capacity grows the list and HasOpenSpace stays false.
            get { return mPlayers.Count < mPlayers.Capacity; }
        }

        /// <summary>
        /// Is the team empty?
        /// </summary>
        public bool IsEmpty
        {
            get { return (mPlayers.Count == 0); }
        }

        /// <summary>
        /// Adds a player to the team.
        /// </summary>
        /// <param name="player">Player to add.</param>
        public void AddPlayer(GamePlayer player)
        {
            mPlayers.Add(player);
        }

        /// <summary>
        /// Removes player from team.
        /// </summary>
        /// <param name="player">Player to remove.</param>
        public void RemovePlayer(GamePlayer player)
        {
            mPlayers.Remove(player);
        }

        /// <summary>
        /// Gets a player by their dynamic/game ID.
        /// </summary>
        /// <param name="dynID">Player ID</param>
        public GamePlayer GetPlayer(byte dynID)
        {
            foreach (GamePlayer player in mPlayers)
                if (player.mDynamicID == dynID)
                    return player;

            return null;
        }

        /// <summary>
        /// Does the team contain the specified player
        /// </summary>
        /// <param name="player">Player</param>
        /// <returns>Do they contain the player?</returns>
        public bool ContainsPlayer(GamePlayer player)
        {
            foreach (GamePlayer game in mPlayers)
                if (game == player)
                    return true;

            return false;
        }
    }
}
