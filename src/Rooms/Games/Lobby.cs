#region

using System.Collections.Generic;

#endregion

namespace Chop.Game.Rooms.Games
{
    /// <summary>
    /// Used to handle the room game functions.
    /// </summary>
    public class Lobby
    {
        /// <summary>
        /// Keyed by game id, which is the lowest id not already in use.
        /// </summary>
        public Dictionary<int, VirtualGame> mGames;
        public Room mRoom;

        /// <summary>
        /// Initalizes the new lobby instance
        /// </summary>
        /// <param name="room">The room you wish to use.</param>
        public Lobby(Room room)
        {
            mRoom = room;
            mGames = new Dictionary<int, VirtualGame>();
        }

        /// <summary>
        /// Gets games by specified state
        /// </summary>
        /// <param name="s"> Game state</param>
        /// <returns>A Game</returns>
        public List<VirtualGame> GetGames(VirtualGameState s)
        {
            List<VirtualGame> vGames = new List<VirtualGame>();
            foreach (VirtualGame vGame in mGames.Values)
                if (vGame.mState == s)
                    vGames.Add(vGame);
            return vGames;
        }

        /// <summary>
        /// Gets the game by the specified ID.
        /// </summary>
        /// <param name="id">Game ID</param>
        /// <returns>Game this ID is required for.</returns>
        public VirtualGame GetGame(int id)
        {
            // A missing id throws KeyNotFoundException inside the indexer, which is swallowed so
            // the caller gets null.
            try
            {
                return mGames[id];
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Creates a game.
        /// </summary>
        /// <param name="game">The game to create.</param>
        public void CreateGame(VirtualGame game)
        {
            game.mID = GetNewGameID();

            game.AddPlayer(game.mOwner, 0);

            mGames.Add(game.mID, game);
        }

        /// <summary>
        /// Removes specified game.
        /// </summary>
        /// <param name="id">Games ID</param>
        public void RemoveGame(int id)
        {
            if (mGames.ContainsKey(id))
            {
                mGames.Remove(id);
            }
        }

        /// <summary>
        /// Creates a NEW game ID
        /// </summary>
        /// <returns>Game ID</returns>
        public int GetNewGameID()
        {
            int randomGameID = 0;
            while (mGames.ContainsKey(randomGameID))
            {
                randomGameID++;
            }
            return randomGameID;
        }
    }
}
