/*
 * Reads a target tile and marks the room user as walking toward it, unless walking is currently
 * disabled for that user.
 */
namespace Chop.Game.Messages.Incoming.room.engine {
    internal class MoveAvatarMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            if (!client.mRoomUser.mCanWalk)
                return;

            // The byte cast keeps only the low eight bits, so a requested 300 becomes 44.
            client.mRoomUser.mWalkingX = (byte)parser.ReadInt32();
            client.mRoomUser.mWalkingY = (byte)parser.ReadInt32();
            client.mRoomUser.mIsWalking = true;
        }
    }
}
