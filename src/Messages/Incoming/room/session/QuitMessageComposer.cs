namespace Chop.Game.Messages.Incoming.room.session
{
    partial class QuitMessageComposer: IMessageHandler
    {
        /// <summary>
        /// Leaves the room the client is in, if any.
        /// </summary>
        public void Handle(GameClient client, RequestParser parser)
        {
            // Checks mRoom, not mRoomUser, because a RoomUser can exist while no room is joined,
            // as after a flat open.
            if (client.mRoom != null)
                client.mRoomUser.Destroy();
        }
    }
}
