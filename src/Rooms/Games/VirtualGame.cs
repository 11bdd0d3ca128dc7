/*
 * Tracks one game listed in a lobby and the clients attached to it. Subscribers follow the game
 * info. Players sit in GamePlayer entries inside mTeams. Spectators are kept in their own list.
 * Each client points back through mGame and GamePlayer, and the remove methods clear those links.
 * Membership changes call SendGameInfo to broadcast packet 233. Stop ejects every group with
 * reason 6 and removes the game from mLobby. InitTeams must run before any team-based method,
 * because each of them reads mTeams.
 */
using System;
using System.Collections.Generic;

using Chop.Game.User;

namespace Chop.Game.Rooms.Games
{
    public class VirtualGame
    {
        public int mID;
        public string mName;
        public GameClient mOwner;
        public byte mMapID;
        public VirtualGameState mState;
        public Lobby mLobby;
        public bool mIsStarting;
        public short mSecondsToStart;

        public GameRoom mRoom;
        public GameTeam[] mTeams;
        public List<GameClient> mSubscribers;
        public List<GameClient> mSpectators;

        public bool Launchable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Builds a new flat list of the players from all teams on every read.
        /// </summary>
        public List<GamePlayer> Users
        {
            get
            {
                List<GamePlayer> Munu = new List<GamePlayer>();
                for (int i = 0; i < mTeams.Length; i++)
                    foreach (GamePlayer p in mTeams[i].Players)
                        Munu.Add(p);
                return Munu;
            }
        }

        public VirtualGame()
        {
            mSubscribers = new List<GameClient>();
            mSpectators = new List<GameClient>();
        }

        /// <summary>
        /// Sets mIsStarting before creating the room. From then on, SendGameInfo only reaches
        /// subscribers.
        /// </summary>
        public void Start()
        {
            mIsStarting = true;
            mRoom = new GameRoom();
            mRoom.mGame = this;
            mRoom.Init();
        }

        public void Stop()
        {
            RemoveAllPlayers(6);
            RemoveAllSpectators(6);
            RemoveAllSubscribers(6);
            mLobby.RemoveGame(mID);
        }

        /// <summary>
        /// The 12 slots are divided evenly among the teams. With integer division, 2 teams hold 6
        /// each, 3 hold 4 each and 5 hold 2 each.
        /// </summary>
        public void InitTeams(byte count)
        {
            mTeams = new GameTeam[count];
            for (byte i = 0; i < mTeams.Length; i++)
                mTeams[i] = new GameTeam(i, (byte)(12 / count));
        }

        /// <summary>
        /// Returns the index of the first team with room, or 12 when every team is full.
        /// </summary>
        public byte GetFreeTeam()
        {
            byte i = 0;
            foreach (GameTeam team in mTeams)
            {
                if (team.HasOpenSpace)
                    return i;
                i++;
            }
            return 12;
        }

        public void AddSubscriber(GameClient client)
        {
            // mGame is set even when the client is already subscribed, so re-adding just refreshes
            // the link.
            client.mGame = this;
            if (!mSubscribers.Contains(client))
                mSubscribers.Add(client);
        }

        public void RemoveSubscriber(GameClient client)
        {
            // The game link is kept for a client who is also a player, so leaving the subscriber
            // list does not detach them from their team.
            if ((client.GamePlayer == null))
                client.mGame = null;
            if (mSubscribers.Contains(client))
                mSubscribers.Remove(client);
        }

        public void AddPlayer(GameClient client, byte team)
        {
            // The client leaves the subscriber list even when the chosen team turns out to be full
            // and the method returns.
            RemoveSubscriber(client);
            if (!mTeams[team].HasOpenSpace)
                return;
            // A client who is already playing is moved: they are taken off their old team and keep
            // the same GamePlayer with a new team id.
            if (client.GamePlayer != null)
            {
                mTeams[client.GamePlayer.mTeamID].RemovePlayer(client.GamePlayer);
                client.GamePlayer.mTeamID = team;
            }
            else
            {
                GamePlayer NewPlayer = new GamePlayer();
                NewPlayer.mTeamID = team;
                // X uses a fresh unseeded Random in 0-14. Y uses a Random seeded with the team id,
                // so every new player on the same team gets the same Y.
                NewPlayer.mX = (byte)new Random().Next(0, 15);
                NewPlayer.mY = (byte)new Random(NewPlayer.mTeamID).Next(0, 15);
                client.mGame = this;
                client.GamePlayer = NewPlayer;
            }
            mTeams[team].AddPlayer(client.GamePlayer);
            SendGameInfo();
        }

        public void RemoveMember(GameClient client, bool error, byte reason)
        {
            if (mSubscribers.Contains(client))
                RemoveSubscriber(client);
            else
                RemovePlayer(client.GamePlayer, error, reason);
        }

        /// <summary>
        /// Sends 236 when error is true and 237 otherwise, each followed by the reason byte. The
        /// game info is then rebroadcast before the client's links are cleared.
        /// </summary>
        public void RemovePlayer(GamePlayer player, bool error, byte reason)
        {
            if (!ContainsPlayer(player))
                return;
            mTeams[player.mTeamID].RemovePlayer(player);
            Response Resp;
            if (error)
                Resp = new Response(236);
            else
                Resp = new Response(237);
            Resp.AppendWired(reason);
            player.mClient.SendMessage(Resp);
            SendGameInfo();
            // If the owner leaves, the whole game is stopped; the owner is off its team already, so
            // Stop's RemoveAllPlayers misses it and its links are cleared here.
            if (player.mClient == mOwner)
            {
                player.mClient.GamePlayer = null;
                player.mClient.mGame = null;
                Stop();
                return;
            }
            else
            {
                player.mClient.GamePlayer = null;
                player.mClient.mGame = null;
            }
        }

        /// <summary>
        /// Notifies and unlinks each player but leaves the team lists as they are.
        /// </summary>
        public void RemoveAllPlayers(byte reason)
        {
            Response Resp = new Response(236);
            Resp.AppendWired(reason);
            for (int i = 0; i < mTeams.Length; i++)
                foreach (GamePlayer member in mTeams[i].Players)
                {
                    member.mClient.SendMessage(Resp);
                    member.mClient.GamePlayer = null;
                    member.mClient.mGame = null;
                }
        }

        public void RemoveAllSpectators(byte reason)
        {
            Response Resp = new Response(236);
            Resp.AppendWired(reason);
            foreach (GameClient spectator in mSpectators)
            {
                spectator.mGame = null;
                spectator.SendMessage(Resp);
            }
        }

        public void RemoveAllSubscribers(byte reason)
        {
            Response Resp = new Response(236);
            Resp.AppendWired(reason);
            foreach (GameClient subscriber in mSubscribers)
            {
                subscriber.mGame = null;
                subscriber.SendMessage(Resp);
            }
        }

        public bool ContainsPlayer(GamePlayer player)
        {
            for (int i = 0; i < mTeams.Length; i++)
                if (mTeams[i].ContainsPlayer(player))
                    return true;
            return false;
        }

        public void SendGameInfo()
        {
            Response Resp = new Response(233);
            Resp.Append(ToInfoString());
            // While the game is starting, players and spectators no longer get lobby info;
            // subscribers always do.
            if (!mIsStarting)
            {
                SendMessageToPlayers(Resp);
                SendMessageToSpectators(Resp);
            }
            SendMessageToSubscribers(Resp);
        }

        public void SendMessageToPlayers(Response r)
        {
            for (int i = 0; i < mTeams.Length; i++)
                foreach (RoomUser player in mTeams[i].Players)
                    player.mClient.SendMessage(r);
        }

        public void SendMessageToSpectators(Response r)
        {
            foreach (GameClient spectator in mSpectators)
                spectator.SendMessage(r);
        }

        public void SendMessageToSubscribers(Response r)
        {
            foreach (GameClient subscriber in mSubscribers)
                subscriber.SendMessage(r);
        }

        public string ToFuseString()
        {
            Response Resp = new Response();
            Resp.AppendWired(mID);
            Resp.AppendString(mName);
            Resp.AppendString(mOwner.mHabbo.mName);
            Resp.AppendWired(mMapID);
            return Resp.ToString();
        }

        /// <summary>
        /// Layout: state, id, name, the owner's room dynamic id and name, map, spectator count and
        /// team count. Then each team gives its player count and a dynamic id and name per player,
        /// and a trailing 9 closes the packet. The owner must have a room user.
        /// </summary>
        public string ToInfoString()
        {
            Response Resp = new Response();
            Resp.AppendWired(mState);
            Resp.AppendWired(mID);
            Resp.AppendString(mName);
            Resp.AppendWired(mOwner.mRoomUser.mDynamicID);
            Resp.AppendString(mOwner.mHabbo.mName);
            Resp.AppendWired(mMapID);
            Resp.AppendWired(mSpectators.Count);
            Resp.AppendWired(mTeams.Length);
            for (int i = 0; i < mTeams.Length; i++)
            { 
                    List<GamePlayer> Players = mTeams[i].Players;
                    Resp.AppendWired(Players.Count);
                    foreach (RoomUser player in Players)
                    {
                        Resp.AppendWired(player.mDynamicID);
                        Resp.AppendString(player.mClient.mHabbo.mName);
                    }
            }
            Resp.AppendString(9);
            return Resp.ToString();
        }
    }
}
