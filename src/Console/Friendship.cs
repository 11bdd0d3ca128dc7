/*
 * Holds one link between a sender id and a receiver id, and whether it was accepted.
 */
namespace Chop.Game.Console
{
    public class Friendship
    {
        public int mSenderID;
        public int mReceiverID;
        public bool mAccepted;
    }
}
