/*
 * Runs one timed round of a game in a room. Init resets the clocks, marks the game running, builds
 * a new arena template, messages the players and starts Countdown asynchronously. Countdown waits
 * out the start seconds, announces the round length, then starts Timer and the Run thread. These
 * two share mSecondsRemaining: Timer lowers it once per second, and Run keeps sending updates
 * until it reaches zero. Timer then closes the game and sends each team's results.
 */
#region

using System;
using System.Threading;

#endregion

namespace Chop.Game.Rooms.Games
{
    /// <summary>
    /// The games room.
    /// </summary>
    public class GameRoom : Room
    {
        /// <summary>
        /// With these values a round takes 15 seconds of countdown plus 60 of play; TIME_TO_RESTART
        /// is only sent to clients inside the results.
        /// </summary>
        private static short COUNTDOWN_SECONDS = 15;
        private static short TOTAL_TIME = 60;
        private static short TIME_TO_RESTART = 20;

        public short mSecondsToStart;
        public short mSecondsRemaining;

        public ArenaTemplate mTemplate;
        public VirtualGame mGame;

        public override void Init()
        {
            mSecondsToStart = COUNTDOWN_SECONDS;
            mSecondsRemaining = TOTAL_TIME;

            mGame.mState = VirtualGameState.Running;
            mGame.SendGameInfo();

            mTemplate = new ArenaTemplate();

            var mResponse = new Response(241);
            mResponse.AppendWired(-1);

            mGame.SendMessageToPlayers(mResponse);

            var mCommon = new Core.CommonDelegate(Countdown);
            // BeginInvoke runs Countdown on another thread, so Init returns without waiting out
            // the countdown.
            mCommon.BeginInvoke(null, null);
        }

        public void Countdown()
        {
            // Each step blocks for one second, so starting from 15 this loop takes about 15
            // seconds; meanwhile GetPlayers may read any value down to 0.
            while (mSecondsToStart > 0)
            {
                Thread.Sleep(1000);

                mSecondsToStart--;
            }

            var mResponse = new Response(247);
            mResponse.AppendWired(mSecondsRemaining);

            mGame.SendMessageToPlayers(mResponse);

            var mCommon = new Core.CommonDelegate(Timer);
            mCommon.BeginInvoke(null, null);

            // From here Timer and Run work in parallel, and Run stops on its own once Timer has
            // brought mSecondsRemaining to 0.
            Runner = new Thread(Run);
            Runner.Start();
        }

        public override void Run()
        {
            while (mSecondsRemaining > 0)
            {
                // Set by the first player visited, so a pass with no players sends nothing.
                bool mPlayers = false;

                var mResponse = new Response(244);
                mResponse.AppendWired(mGame.Users.Count);

                foreach (GamePlayer mPlayer in mGame.Users)
                {
                    try
                    {
                        mPlayers = true;

                        mResponse.AppendWired(0);
                        mResponse.AppendWired(mPlayer.mDynamicID);

                        mResponse.AppendWired(mPlayer.mX);
                        mResponse.AppendWired(mPlayer.mY);
                        mResponse.AppendWired(mPlayer.mHeight);
                        mResponse.AppendWired(mPlayer.mBodyRotation);

                        mResponse.AppendWired(0);
                        mResponse.AppendWired(-1);
                    }
                    catch (InvalidOperationException)
                    {
                        // A player whose entry throws is removed from the game; other exception
                        // types are printed first.
                        mGame.RemovePlayer(mPlayer, false, 0);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine(ex);

                        mGame.RemovePlayer(mPlayer, false, 0);
                    }
                }

                mResponse.AppendWired(0);

                foreach (GameTeam mTeam in mGame.mTeams)
                    mResponse.AppendWired(mTeam.mScore);

                mResponse.AppendWired(1);
                mResponse.AppendWired(0);

                if (mPlayers)
                    mGame.SendMessageToPlayers(mResponse);

                // Gives about two updates per second: a 60-second round is roughly 60000 / 470,
                // about 127 passes.
                Thread.Sleep(470);
            }
        }

        public void Timer()
        {
            while (mSecondsRemaining > 0)
            {
                Thread.Sleep(1000);

                mSecondsRemaining--;
            }

            mGame.mState = VirtualGameState.Closed;

            var mResponse = new Response(248);
            mResponse.AppendWired(TIME_TO_RESTART);
            mResponse.AppendWired(mGame.mTeams.Length);

            foreach (GameTeam mTeam in mGame.mTeams)
            {
                byte mPlayerCount = (byte) mTeam.Players.Count;

                // A team with players writes its count, then the id, name and score of each
                // player, then the team score; for two players that is 2, id, name, score, id,
                // name, score, team score. An empty team writes just -1.
                if (mPlayerCount > 0)
                {
                    mResponse.AppendWired(mPlayerCount);

                    foreach (GamePlayer mPlayer in mTeam.Players)
                    {
                        mResponse.AppendWired(mPlayer.mDynamicID);
                        mResponse.AppendString(mPlayer.mClient.mHabbo.mName);
                        mResponse.AppendWired(mPlayer.mScore);
                    }

                    mResponse.AppendWired(mTeam.mScore);
                }
                else
                    mResponse.AppendWired(-1);
            }

            mGame.SendMessageToPlayers(mResponse);
        }

        /// <summary>
        /// Gets players in the game room.
        /// </summary>
        public Response GetPlayers()
        {
            var mResponse = new Response(243);
            mResponse.AppendWired(1);
            mResponse.AppendWired(mSecondsToStart);
            mResponse.AppendWired(COUNTDOWN_SECONDS);
            mResponse.AppendWired(mGame.Users.Count);

            byte TeamID = 0;

            // TeamID here is a running counter, so the first player gets 0, the second 1 and so
            // on, whatever team they are in.
            foreach (GamePlayer mPlayer in mGame.Users)
            {
                mResponse.Append(mPlayer.ToFuseString(TeamID));
                TeamID++;
            }

            mResponse.AppendWired(mTemplate.maxX);
            mResponse.AppendWired(mTemplate.maxY);

            // Rows by y run on the outside and columns by x inside, while the arrays are indexed
            // [x, y]. A 3 by 2 grid goes (0,0), (1,0), (2,0), (0,1) and so on, writing colour then
            // state per cell.
            for (int i = 0; i < mTemplate.maxY; i++)
            {
                for (int j = 0; j < mTemplate.maxX; j++)
                {
                    mResponse.AppendWired(mTemplate.bbTColor[j, i]);
                    mResponse.AppendWired(mTemplate.bbTState[j, i]);
                }
            }

            mResponse.AppendWired(1);
            mResponse.AppendWired(0);

            return mResponse;
        }

        /// <summary>
        /// Gets game answer info.
        /// </summary>
        /// <returns>Game answer info.</returns>
        public string GetStageInfo()
        {
            // Has the same layout as GetPlayers but with a player count of 0 and no player
            // entries, built with the parameterless Response constructor and returned as text.
            var mResponse = new Response();
            mResponse.AppendWired(1);
            mResponse.AppendWired(mSecondsToStart);
            mResponse.AppendWired(COUNTDOWN_SECONDS);
            mResponse.AppendWired(0);
            mResponse.AppendWired(mTemplate.maxX);
            mResponse.AppendWired(mTemplate.maxY);

            for (int i = 0; i < mTemplate.maxY; i++)
            {
                for (int j = 0; j < mTemplate.maxX; j++)
                {
                    mResponse.AppendWired(mTemplate.bbTColor[j, i]);
                    mResponse.AppendWired(mTemplate.bbTState[j, i]);
                }
            }

            mResponse.AppendWired(1);
            mResponse.AppendWired(0);

            return mResponse.ToString();
        }
    }
}
