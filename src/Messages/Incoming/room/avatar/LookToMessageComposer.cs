/*
 * Turns the room user toward a target tile. Body and head rotation are both computed from the
 * user's position to the target, and the status-updated flag is set. Nothing is sent from here.
 */
using Chop.Game.Rooms;

namespace Chop.Game.Messages.Incoming.room.avatar {
    internal class LookToMessageComposer : IMessageHandler {
        public void Handle(GameClient client, RequestParser parser) {
            int x = parser.ReadInt32();
            int y = parser.ReadInt32();

            // A target on the user's own tile gives no direction to face, so it is ignored.
            if (x == client.mRoomUser.mX && y == client.mRoomUser.mY) return;

            client.mRoomUser.mBodyRotation = Rotation.Calculate(client.mRoomUser.mX, client.mRoomUser.mY, x, y);
            client.mRoomUser.mHeadRotation = client.mRoomUser.mBodyRotation;
            client.mRoomUser.mStatusUpdated = true;
        }
    }
}
